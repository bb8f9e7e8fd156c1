using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace FashionApp.Transaction
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QR_Code : ContentPage
    {
        int scanned;

        public QR_Code()
        {
            InitializeComponent();
        }

        void GoBack(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopAsync();
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void ZXingScannerView_OnScanResult(Result result)
        {            
            // Scan results may arrive off the UI thread, so this runs on the main thread. The code
            // is stored before popping so the previous page can read it on return. The camera
            // reports a code until the page is gone: only its first report closes the page.
            if (System.Threading.Interlocked.Exchange(ref scanned, 1) == 1)
                return;
            Device.BeginInvokeOnMainThread(() => {
                Global_Variable.QR_Code_AccCode = result.Text;
                Navigation.PopAsync();
            });
        }
    }
}
