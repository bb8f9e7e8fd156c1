/*
 * Runs the mobile credit recharge page. The user enters a mobile number and an amount, and a
 * verify button checks them. The number is matched against a table of operator prefixes built each
 * time the page appears, and the amount is checked against the account balance held in
 * Global_Variable. A successful check shows the operator name and logo and stores the number,
 * operator and amount in Global_Variable. Only then is the transfer button shown, which opens a
 * security-code popup. Editing either text box hides that button again, so the user must verify
 * again after any change.
 */
using FashionApp.Classes;
using FashionApp.SecurityPages;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FashionApp.Transaction
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Trans_Credit : ContentPage
    {
        DataWork dataWork;
        API_Call apiCall;
        /// <summary>
        /// The constructor loads the XAML layout and creates the helper objects once per page
        /// instance. Form state is reset later, in OnAppearing, not here.
        /// </summary>
        public Trans_Credit()
        {
            InitializeComponent();
            // Binds the XAML to the page itself, so bindings resolve against this class's members.
            BindingContext = this;
            dataWork = new DataWork();
            apiCall = new API_Call();

        }


        #region create buttons

        /// <summary>
        /// The second argument, false, turns off the push animation, so the tab switch happens at
        /// once.
        /// </summary>
        async private void tab_transfer_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Trans_Transfer(),false);
        }
        /// <summary>
        /// Pushes a new Trans_Credit onto the stack rather than reusing this one. The new page runs
        /// its own OnAppearing and starts with an empty form.
        /// </summary>
        async private void tab_credits_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Trans_Credit(), false);
        }

        #endregion create buttons

        /// <summary>
        /// The prefix table that VerifyPhoneNumber reads. It is filled by FilNetworkInfoList and is
        /// never cleared, so the entries from every appearance of the page stay in it.
        /// </summary>
        List<NetworkInfo> _NetworkInfoList = new List<NetworkInfo>();

        #region create events
        /// <summary>
        /// Resets the form before the prefix table is filled. Both calls run each time the page
        /// becomes visible, including when the user comes back to it.
        /// </summary>
        protected override void OnAppearing()
        {
            OnAppearing_Work();
            // Each call appends another full set of entries. VerifyPhoneNumber stops at the first
            // match, so the repeated entries give the same operator as the first set.
            FilNetworkInfoList();
        }
        /// <summary>
        /// Puts the page in its "not verified" state: the warning block, transfer button and
        /// operator logo are hidden, the frame borders are grey and both text boxes are empty.
        /// Setting the text boxes to "" also raises their TextChanged handlers, which apply the
        /// same hidden state.
        /// </summary>
        public void OnAppearing_Work()
        {
            // A zero balance starts a refresh through Global_Functions. A balance that is really
            // zero therefore triggers the refresh on every appearance.
            if (Global_Variable.AccountBalance == 0)
            {
                Global_Functions globalfun = new Global_Functions();
                globalfun.GetAccountBalance();
            }
            // The label shows whatever Global_Variable.AccountBalance holds when this line runs.
            lbBalance.Text = Global_Variable.AccountBalance.ToString();
            Failed_Block.IsVisible = false;
            btMoneyTransfer.IsVisible = false;
            btnVerifyAccount.Source = "NonVerify.png";
            imgWirelessImage.IsVisible = false;
            txtContactNumberFram.BorderColor = Xamarin.Forms.Color.LightGray;
            txtRecharginAmountFram.BorderColor = Xamarin.Forms.Color.LightGray;
            txtContactNumber.Text = "";
            txtRechargingAmount.Text = "";

        }
        /// <summary>
        /// Validates the form and sets the page to one of five results. The checks run in this
        /// order: both fields filled, number matches a prefix, amount parses as a decimal, amount
        /// above zero, amount within the balance. Only the last case shows the transfer button and
        /// writes the recharge details to Global_Variable. Every failure hides the transfer button,
        /// except the empty-field case, where it is already hidden from the last text change.
        /// </summary>
        async private void btnVerifyAccount_Click(object sender, EventArgs e)
        {
            lbNetworkTitle.IsVisible = false;
            lbNetworkName.IsVisible = false;
            imgWirelessImage.IsVisible = false;
            // The same balance refresh as on appearing, so the balance comparison below uses a
            // current value where possible.
            if (Global_Variable.AccountBalance == 0)
            {
                Global_Functions globalfun = new Global_Functions();
                globalfun.GetAccountBalance();
            }
            lbBalance.Text = Global_Variable.AccountBalance.ToString();
            // The empty check runs before VerifyPhoneNumber in the else-if below.
            // VerifyPhoneNumber needs the number text, and it also sets NetworkName and
            // NetworkImageName, which the success branch reads.
            if (txtContactNumber.Text == "" || txtRechargingAmount.Text == "")
            {
                Failed_Block.IsVisible = true;
                Failed_Block.BackgroundColor = Xamarin.Forms.Color.LightGoldenrodYellow;
                lbWarningTitle.Text = "Empty Textboxes:";
                lbWarningTitle.TextColor = Xamarin.Forms.Color.Red;
                lbWarning.Text = "Enter transfer amount and account code!";
                lbWarning.TextColor = Color.FromHex("#FAA57A");
            }
            else if (!VerifyPhoneNumber())
            {
                // A wrong number gets a red border on the number frame only. The amount frame
                // keeps its current colour.
                Failed_Block.IsVisible = true;
                btMoneyTransfer.IsVisible = false;
                Failed_Block.BackgroundColor = Xamarin.Forms.Color.LightGoldenrodYellow;
                lbWarningTitle.Text = "Mobile Number Result:";
                lbWarningTitle.TextColor = Xamarin.Forms.Color.Red;
                lbWarning.Text = "Mobile Number is invalid!";
                lbWarning.TextColor = Color.FromHex("#FAA57A");
                btnVerifyAccount.Source = "NonVerify.png";
                txtContactNumberFram.BorderColor = Xamarin.Forms.Color.Red;
            }
            else
            {
                decimal dc;
                // TryParse rejects text that isn't a number before the Convert.ToDecimal calls
                // below run. Those calls parse the same text again with the same culture rules, so
                // they succeed too.
                if (decimal.TryParse(txtRechargingAmount.Text, out dc))
                {
                    // Zero and negative amounts end here. For example, "-5" parses but fails this
                    // test and shows the greater-than-zero message, not the decimal message.
                    if (Convert.ToDecimal(txtRechargingAmount.Text) > 0)
                    {
                        // An amount equal to the balance passes. For example, with a balance of
                        // 120, "120" passes and "120.01" goes to Insufficient Balance.
                        if (Convert.ToDecimal(txtRechargingAmount.Text) <= Global_Variable.AccountBalance)
                        {
                            // The success state: green block and borders, the verified icon, and
                            // the transfer button made visible.
                            Failed_Block.IsVisible = true;
                            btMoneyTransfer.IsVisible = true;
                            Failed_Block.BackgroundColor = Xamarin.Forms.Color.LightGreen;
                            lbWarningTitle.Text = "Recharging Credit:";
                            lbWarningTitle.TextColor = Xamarin.Forms.Color.Green;
                            lbWarning.Text = "Mobile number is ok ready to recharge!";
                            lbWarning.TextColor = Xamarin.Forms.Color.Green;
                            btnVerifyAccount.Source = "Verified.png";
                            txtRecharginAmountFram.BorderColor = Xamarin.Forms.Color.Green;
                            txtContactNumberFram.BorderColor = Xamarin.Forms.Color.Green;

                            // NetworkName here is the value set by VerifyPhoneNumber in the
                            // else-if above, so it belongs to the number just checked.
                            lbNetworkTitle.IsVisible = true;
                            lbNetworkName.IsVisible = true;
                            lbNetworkTitle.Text = "Network Name";
                            lbNetworkName.Text = NetworkName;

                            imgWirelessImage.IsVisible = true;
                            // The image file name is the table's image name plus ".png". For
                            // example, an Etisalat prefix gives "Etisalat.png".
                            imgWirelessImage.Source = NetworkImageName + ".png"; 

                            

                            // These three values are the recharge details used after verification.
                            // They are written only on this branch, so a failed verify leaves the
                            // values from the last success in place.
                            Global_Variable.MobileNumber = txtContactNumber.Text;
                            Global_Variable.NetworkType = NetworkName;
                            // The amount is stored as the text the user typed, not as the parsed
                            // decimal.
                            Global_Variable.CreditAmount = txtRechargingAmount.Text;

                        }
                        else
                        {
                            // The amount is a valid positive number but larger than the balance.
                            // Only the amount frame is marked red.
                            Failed_Block.IsVisible = true;
                            btMoneyTransfer.IsVisible = false;
                            Failed_Block.BackgroundColor = Xamarin.Forms.Color.LightGoldenrodYellow;
                            lbWarningTitle.Text = "Transfer Amount Result:";
                            lbWarningTitle.TextColor = Xamarin.Forms.Color.Red;
                            lbWarning.Text = "Insufficient Balance!";
                            lbWarning.TextColor = Color.FromHex("#FAA57A");
                            btnVerifyAccount.Source = "NonVerify.png";
                            txtRecharginAmountFram.BorderColor = Xamarin.Forms.Color.Red;
                        }
                    }
                    else
                    {
                        // Reached for zero or negative amounts that parsed without error.
                        Failed_Block.IsVisible = true;
                        btMoneyTransfer.IsVisible = false;
                        Failed_Block.BackgroundColor = Xamarin.Forms.Color.LightGoldenrodYellow;
                        lbWarningTitle.Text = "Transfer Amount Result:";
                        lbWarningTitle.TextColor = Xamarin.Forms.Color.Red;
                        lbWarning.Text = "Amount should be greater than zero!";
                        lbWarning.TextColor = Color.FromHex("#FAA57A");
                        btnVerifyAccount.Source = "NonVerify.png";
                        txtRecharginAmountFram.BorderColor = Xamarin.Forms.Color.Red;
                    }
                }
                else
                {
                    // Reached when the amount text can't be parsed as a decimal, such as "abc" or
                    // "12,5x".
                    Failed_Block.IsVisible = true;
                    btMoneyTransfer.IsVisible = false;
                    Failed_Block.BackgroundColor = Xamarin.Forms.Color.LightGoldenrodYellow;
                    lbWarningTitle.Text = "Transfer Amount Result:";
                    lbWarningTitle.TextColor = Xamarin.Forms.Color.Red;
                    lbWarning.Text = "Kindly enter decimal value";
                    lbWarning.TextColor = Color.FromHex("#FAA57A");
                    btnVerifyAccount.Source = "NonVerify.png";
                    txtRecharginAmountFram.BorderColor = Xamarin.Forms.Color.Red;
                }

            }
        }

        #endregion create events

        #region text changed
        /// <summary>
        /// Any change to the number drops the verified state: the result block and transfer button
        /// are hidden and both borders turn grey. The transfer button only appears for the exact
        /// text that was just verified.
        /// </summary>
        private void txtContactNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            Failed_Block.IsVisible = false;
            btMoneyTransfer.IsVisible = false;
            btnVerifyAccount.Source = "NonVerify.png";
            txtContactNumberFram.BorderColor = Xamarin.Forms.Color.LightGray;
            txtRecharginAmountFram.BorderColor = Xamarin.Forms.Color.LightGray;
            imgWirelessImage.IsVisible = false;
        }

        /// <summary>
        /// The button can only be pressed after a successful verify, because every text change
        /// hides it. Global_Variable therefore holds the number, operator and amount from that
        /// verify when this runs.
        /// </summary>
        async private void btMoneyTransfer_Clicked(object sender, EventArgs e)
        {
           
            // The flag and the page reference are placed in Global_Variable before the popup is
            // pushed, so they are set by the time the popup opens.
            Global_Variable.SecurityCodePageFlag = 3;
            Global_Variable._trans_CreditGlobal = this;
            // Opens the security-code popup through Rg.Plugins.Popup with its animation turned on
            // (true).
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SecurityCode_Popup(), true);
        }

        /// <summary>
        /// Mirrors the number handler: changing the amount also cancels the verified state.
        /// </summary>
        private void txtRechargingAmount_TextChanged(object sender, TextChangedEventArgs e)
        {
            Failed_Block.IsVisible = false;
            btMoneyTransfer.IsVisible = false;
            btnVerifyAccount.Source = "NonVerify.png";
            txtContactNumberFram.BorderColor = Xamarin.Forms.Color.LightGray;
            txtRecharginAmountFram.BorderColor = Xamarin.Forms.Color.LightGray;
            imgWirelessImage.IsVisible = false;

        }
        #endregion text changed


        #region Network detail 

        /// <summary>
        /// Builds the prefix table, grouped by operator. Every operator has prefixes in four forms:
        /// "0093x" with total length 13, "93x" with 11, "+93x" with 12, and "0x" with 10. The total
        /// length minus the prefix length is 7 in every entry, so each form leaves seven characters
        /// after the prefix. Four operators have two prefix families each (8 entries) and Salaam
        /// has one (4 entries), so each call adds 36 entries.
        /// </summary>
        private void FilNetworkInfoList()
        {

            #region Afghan Wireless
            // Each entry is created as a new object before it is added. Reusing one object would
            // make every list slot point to the last values set.
            NetworkInfo networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 13;
            networkInfoObject.CodeLength = 6;
            networkInfoObject.Code = "009370";
            networkInfoObject.NetworkName = "Afghan Wireless";
            networkInfoObject.NetworkImageName = "AfghanWireless";
            _NetworkInfoList.Add(networkInfoObject);

            #region 009371 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 13;
            networkInfoObject.CodeLength = 6;
            networkInfoObject.Code = "009371";
            networkInfoObject.NetworkName = "Afghan Wireless";
            networkInfoObject.NetworkImageName = "AfghanWireless";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 9370 code
            // The form without leading zeros or a plus sign: 4-character prefix, 11 characters in
            // total.
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 11;
            networkInfoObject.CodeLength = 4;
            networkInfoObject.Code = "9370";
            networkInfoObject.NetworkName = "Afghan Wireless";
            networkInfoObject.NetworkImageName = "AfghanWireless";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 9371 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 11;
            networkInfoObject.CodeLength = 4;
            networkInfoObject.Code = "9371";
            networkInfoObject.NetworkName = "Afghan Wireless";
            networkInfoObject.NetworkImageName = "AfghanWireless";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region +9370 code
            // The plus-sign form: 5-character prefix, 12 characters in total.
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 12;
            networkInfoObject.CodeLength = 5;
            networkInfoObject.Code = "+9370";
            networkInfoObject.NetworkName = "Afghan Wireless";
            networkInfoObject.NetworkImageName = "AfghanWireless";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region +9371 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 12;
            networkInfoObject.CodeLength = 5;
            networkInfoObject.Code = "+9371";
            networkInfoObject.NetworkName = "Afghan Wireless";
            networkInfoObject.NetworkImageName = "AfghanWireless";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 070 code
            // The local form: 3-character prefix, 10 characters in total.
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 10;
            networkInfoObject.CodeLength = 3;
            networkInfoObject.Code = "070";
            networkInfoObject.NetworkName = "Afghan Wireless";
            networkInfoObject.NetworkImageName = "AfghanWireless";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 071 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 10;
            networkInfoObject.CodeLength = 3;
            networkInfoObject.Code = "071";
            networkInfoObject.NetworkName = "Afghan Wireless";
            networkInfoObject.NetworkImageName = "AfghanWireless";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #endregion Afghan Wireless

            #region Roshan 
            // The new object for each operator group is created before the region that fills it.
            // It is still one fresh object per entry.
            networkInfoObject = new NetworkInfo();

            #region 009379 code
            networkInfoObject.TotalLength = 13;
            networkInfoObject.CodeLength = 6;
            networkInfoObject.Code = "009379";
            networkInfoObject.NetworkName = "Roshan";
            networkInfoObject.NetworkImageName = "Roshan";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 009372 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 13;
            networkInfoObject.CodeLength = 6;
            networkInfoObject.Code = "009372";
            networkInfoObject.NetworkName = "Roshan";
            networkInfoObject.NetworkImageName = "Roshan";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 9379 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 11;
            networkInfoObject.CodeLength = 4;
            networkInfoObject.Code = "9379";
            networkInfoObject.NetworkName = "Roshan";
            networkInfoObject.NetworkImageName = "Roshan";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 9372 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 11;
            networkInfoObject.CodeLength = 4;
            networkInfoObject.Code = "9372";
            networkInfoObject.NetworkName = "Roshan";
            networkInfoObject.NetworkImageName = "Roshan";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region +9379 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 12;
            networkInfoObject.CodeLength = 5;
            networkInfoObject.Code = "+9379";
            networkInfoObject.NetworkName = "Roshan";
            networkInfoObject.NetworkImageName = "Roshan";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region +9372 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 12;
            networkInfoObject.CodeLength = 5;
            networkInfoObject.Code = "+9372";
            networkInfoObject.NetworkName = "Roshan";
            networkInfoObject.NetworkImageName = "Roshan";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 079 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 10;
            networkInfoObject.CodeLength = 3;
            networkInfoObject.Code = "079";
            networkInfoObject.NetworkName = "Roshan";
            networkInfoObject.NetworkImageName = "Roshan";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 072 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 10;
            networkInfoObject.CodeLength = 3;
            networkInfoObject.Code = "072";
            networkInfoObject.NetworkName = "Roshan";
            networkInfoObject.NetworkImageName = "Roshan";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #endregion Roshan

            #region Etisalat
            networkInfoObject = new NetworkInfo();

            #region 009378 code
            networkInfoObject.TotalLength = 13;
            networkInfoObject.CodeLength = 6;
            networkInfoObject.Code = "009378";
            networkInfoObject.NetworkName = "Etisalat";
            networkInfoObject.NetworkImageName = "Etisalat";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 009373 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 13;
            networkInfoObject.CodeLength = 6;
            networkInfoObject.Code = "009373";
            networkInfoObject.NetworkName = "Etisalat";
            networkInfoObject.NetworkImageName = "Etisalat";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 9378 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 11;
            networkInfoObject.CodeLength = 4;
            networkInfoObject.Code = "9378";
            networkInfoObject.NetworkName = "Etisalat";
            networkInfoObject.NetworkImageName = "Etisalat";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 9373 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 11;
            networkInfoObject.CodeLength = 4;
            networkInfoObject.Code = "9373";
            networkInfoObject.NetworkName = "Etisalat";
            networkInfoObject.NetworkImageName = "Etisalat";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region +9378 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 12;
            networkInfoObject.CodeLength = 5;
            networkInfoObject.Code = "+9378";
            networkInfoObject.NetworkName = "Etisalat";
            networkInfoObject.NetworkImageName = "Etisalat";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region +9373 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 12;
            networkInfoObject.CodeLength = 5;
            networkInfoObject.Code = "+9373";
            networkInfoObject.NetworkName = "Etisalat";
            networkInfoObject.NetworkImageName = "Etisalat";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 078 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 10;
            networkInfoObject.CodeLength = 3;
            networkInfoObject.Code = "078";
            networkInfoObject.NetworkName = "Etisalat";
            networkInfoObject.NetworkImageName = "Etisalat";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 073 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 10;
            networkInfoObject.CodeLength = 3;
            networkInfoObject.Code = "073";
            networkInfoObject.NetworkName = "Etisalat";
            networkInfoObject.NetworkImageName = "Etisalat";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #endregion Etisalat

            #region MTN
            networkInfoObject = new NetworkInfo();

            #region 009377 code
            networkInfoObject.TotalLength = 13;
            networkInfoObject.CodeLength = 6;
            networkInfoObject.Code = "009377";
            networkInfoObject.NetworkName = "MTN";
            networkInfoObject.NetworkImageName = "MTN";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 009376 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 13;
            networkInfoObject.CodeLength = 6;
            networkInfoObject.Code = "009376";
            networkInfoObject.NetworkName = "MTN";
            networkInfoObject.NetworkImageName = "MTN";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 9377 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 11;
            networkInfoObject.CodeLength = 4;
            networkInfoObject.Code = "9377";
            networkInfoObject.NetworkName = "MTN";
            networkInfoObject.NetworkImageName = "MTN";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 9376 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 11;
            networkInfoObject.CodeLength = 4;
            networkInfoObject.Code = "9376";
            networkInfoObject.NetworkName = "MTN";
            networkInfoObject.NetworkImageName = "MTN";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region +9377 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 12;
            networkInfoObject.CodeLength = 5;
            networkInfoObject.Code = "+9377";
            networkInfoObject.NetworkName = "MTN";
            networkInfoObject.NetworkImageName = "MTN";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region +9376 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 12;
            networkInfoObject.CodeLength = 5;
            networkInfoObject.Code = "+9376";
            networkInfoObject.NetworkName = "MTN";
            networkInfoObject.NetworkImageName = "MTN";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 077 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 10;
            networkInfoObject.CodeLength = 3;
            networkInfoObject.Code = "077";
            networkInfoObject.NetworkName = "MTN";
            networkInfoObject.NetworkImageName = "MTN";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 076 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 10;
            networkInfoObject.CodeLength = 3;
            networkInfoObject.Code = "076";
            networkInfoObject.NetworkName = "MTN";
            networkInfoObject.NetworkImageName = "MTN";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #endregion MTN

            #region Salaam
            // Salaam has a single prefix family, so its group adds only four entries.
            networkInfoObject = new NetworkInfo();

            #region 009374 code
            networkInfoObject.TotalLength = 13;
            networkInfoObject.CodeLength = 6;
            networkInfoObject.Code = "009374";
            networkInfoObject.NetworkName = "Salaam";
            networkInfoObject.NetworkImageName = "Salaam";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 9374 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 11;
            networkInfoObject.CodeLength = 4;
            networkInfoObject.Code = "9374";
            networkInfoObject.NetworkName = "Salaam";
            networkInfoObject.NetworkImageName = "Salaam";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region +9374 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 12;
            networkInfoObject.CodeLength = 5;
            networkInfoObject.Code = "+9374";
            networkInfoObject.NetworkName = "Salaam";
            networkInfoObject.NetworkImageName = "Salaam";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #region 074 code
            networkInfoObject = new NetworkInfo();
            networkInfoObject.TotalLength = 10;
            networkInfoObject.CodeLength = 3;
            networkInfoObject.Code = "074";
            networkInfoObject.NetworkName = "Salaam";
            networkInfoObject.NetworkImageName = "Salaam";
            _NetworkInfoList.Add(networkInfoObject);
            #endregion

            #endregion Salaam
        }
        /// <summary>
        /// Set by VerifyPhoneNumber on a match and read by the verify handler's success branch.
        /// Before the first match they are empty strings.
        /// </summary>
        string NetworkName = "";
        string NetworkImageName = "";

        /// <summary>
        /// Scans the table in order and accepts the first entry whose total length equals the text
        /// length and whose prefix matches the start of the text. For example, a 10-character entry
        /// beginning "078" matches the Etisalat entry, while the same digits with one extra
        /// character match nothing, because no entry has length 11 with a "078" prefix. Only the
        /// prefix and the length are checked; the other characters are not tested.
        /// </summary>
        private bool VerifyPhoneNumber()
        {
            foreach (var ni in _NetworkInfoList)
            {
                // The result is reset on every pass, so only a match on the final examined entry,
                // followed by break, leaves it true.
                IsNumberValid = false;
                // The length test comes first, and every entry's prefix is shorter than its total
                // length. So when Substring runs, the text is always long enough for it.
                if (txtContactNumber.Text.Length == ni.TotalLength)
                {
                    // The comparison is an exact, case-sensitive string match. A number entered
                    // with spaces or dashes has a different length or prefix and won't match.
                    if (txtContactNumber.Text.Substring(0, ni.CodeLength) == ni.Code)
                    {
                        NetworkName = ni.NetworkName;
                        NetworkImageName = ni.NetworkImageName;
                        IsNumberValid = true;
                        break;
                    }
                }
            }

            // If no entry matches, this returns false and NetworkName and NetworkImageName keep
            // their previous values.
            return IsNumberValid;
        }

        /// <summary>
        /// Holds the outcome of the most recent VerifyPhoneNumber call; it is returned from that
        /// method as well as kept on the page.
        /// </summary>
        bool IsNumberValid;
        #endregion Network detail 
    }
}
