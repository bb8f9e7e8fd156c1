// Stand-in for the ZXing.Net.Mobile.Forms library (not served by any registry here): the camera
// view that reports a scanned code. The camera is the phone's: the platform calls RaiseScanResult.
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(
            nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public event ScanResultDelegate OnScanResult;

        /// <summary>Hands a code the camera read to the listeners, while scanning.</summary>
        public void RaiseScanResult(Result result)
        {
            if (IsScanning)
                OnScanResult?.Invoke(result);
        }
    }
}
