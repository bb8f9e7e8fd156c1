/*
 * Runs a money-transfer screen: the user enters a receiver account code (typed or taken from a QR
 * scan) and an amount, Verification_Process checks them locally and then asks the server to
 * confirm the receiver, and only a confirmed result reveals the transfer button. The page shares
 * state with the rest of the app through Global_Variable: it reads the balance and own account
 * code there and writes back the transfer amount, destination code and title once verification
 * succeeds. Any edit to either field hides the result again, so the transfer button is shown only
 * for the values that were just verified.
 */
using FashionApp.Classes;
using System;
using Xamarin.Forms;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;

namespace FashionApp.Transaction
{
    public partial class Trans_Transfer : ContentPage
    {
        #region --DataWork Class Inherit--

        /// <summary>
        /// dataWork encodes the request argument and decodes the three fields of the server's
        /// answer; apiCall sends the verification request.
        /// </summary>
        DataWork dataWork;
        API_Call apiCall;

        #endregion
        /// <summary>
        /// BindingContext is set to the page itself, so bindings in the XAML resolve against this
        /// class's own members.
        /// </summary>
        public Trans_Transfer()
        {
            InitializeComponent();
            BindingContext = this;
            dataWork = new DataWork();
            apiCall = new API_Call();
        }

        /// <summary>
        /// Runs every time the page is shown, so the form is reset, or refilled from a scanned
        /// code, on each return to it.
        /// </summary>
        protected override void OnAppearing()
        {
            OnAppearing_Work();
        }
        public void OnAppearing_Work()
        {
            // A zero balance is taken to mean it has not been loaded yet, so a refresh is
            // requested before the label is filled.
            if (Global_Variable.AccountBalance == 0)
            {
                Global_Functions GF = new Global_Functions();
                GF.GetAccountBalance();
            }

            lbBalance.Text = Global_Variable.AccountBalance.ToString();
            // Both result blocks and the transfer button start hidden and both frames grey, so
            // nothing from an earlier visit stays on screen.
            Failed_Block.IsVisible = false;
            Success_Block.IsVisible = false;
            btMoneyTransfer.IsVisible = false;
            btnVerifyAccount.Source = "NonVerify.png";
            txtAccountCodeFram.BorderColor = Color.LightGray;
            txtTransferAmountFram.BorderColor = Color.LightGray;
            // A scanned code is used once: it is copied into the field, cleared in Global_Variable
            // so a later appearance won't reuse it, and verified at once; the amount field keeps
            // whatever it held, and an empty amount then gives the empty-textbox warning.
            if (Global_Variable.QR_Code_AccCode != "")
            {
                txtAccountCode.Text = Global_Variable.QR_Code_AccCode;
                Global_Variable.QR_Code_AccCode = "";
                Verification_Process();
            }
            else
            {
                txtAccountCode.Text = "";
                txtTransferAmount.Text = "";
            }
        }

        /// <summary>
        /// Opens a fresh instance of this page on top of the stack without animation.
        /// </summary>
        async void tab_transfer_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Trans_Transfer(), false);
        }

        async void tab_credits_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Trans_Credit(), false);
        }

        /// <summary>
        /// Checks run in order: both fields filled, not the user's own code, amount parses, amount
        /// above zero, amount within balance, and only then the server call; each failure writes
        /// its own warning and returns the page to the unverified state.
        /// </summary>
        public async void Verification_Process()
        {
            // The failure block is shown first, so the warning labels are visible while the server
            // is asked and stay visible on every path except success.
            Failed_Block.IsVisible = true;
            Success_Block.IsVisible = false;
            btMoneyTransfer.IsVisible = false;

            if (Global_Variable.AccountBalance == 0)
            {
                Global_Functions GF = new Global_Functions();
                GF.GetAccountBalance();
            }

            lbBalance.Text = Global_Variable.AccountBalance.ToString();
            if (txtAccountCode.Text == "" || txtTransferAmount.Text == "")
            {
                lbWarningTitle.Text = "Empty Textboxes:";
                lbWarningTitle.TextColor = Color.Red;
                lbWarning.Text = "Enter transfer amount and account code!";
                lbWarning.TextColor = Color.FromHex("#FAA57A");
            }
            else if (txtAccountCode.Text.ToUpper() == Global_Variable.AccCode.ToUpper())
            {
                // The comparison ignores case, so "abc" entered by the owner of "ABC" is still
                // blocked.
                Failed_Block.IsVisible = true;
                Success_Block.IsVisible = false;
                btMoneyTransfer.IsVisible = false;
                lbWarningTitle.Text = "Account Code Result:";
                lbWarningTitle.TextColor = Color.Red;
                lbWarning.Text = "Same account transfer is blocked";
                lbWarning.TextColor = Color.FromHex("#FAA57A");
                btnVerifyAccount.Source = "NonVerify.png";
                txtAccountCodeFram.BorderColor = Color.Red;
            }
            else
            {
                decimal transferAmount;
                // Examples: "abc" fails here with the decimal warning, "0" and "-5" pass here but
                // fail the greater-than-zero check, and "12.5" against a balance of 10 reaches the
                // insufficient-balance branch.
                if (decimal.TryParse(txtTransferAmount.Text, out transferAmount))
                {
                    if (Convert.ToDecimal(txtTransferAmount.Text) > 0)
                    {
                        if (Convert.ToDecimal(txtTransferAmount.Text) <= Global_Variable.AccountBalance)
                        {
                            lbWarningTitle.Text = "Verification Process:";
                            lbWarningTitle.TextColor = Color.Black;
                            lbWarning.Text = "Please Wait ......";
                            lbWarning.TextColor = Color.Gray;

                            // The request carries the sender's code and the receiver's code joined
                            // by an underscore, encoded by dataWork.
                            string EncodeArguments = "";
                            EncodeArguments = dataWork.Encode_Password(Global_Variable.AccCode + "_" + txtAccountCode.Text);
                            string strJsonData = "";
                            // The field values are captured before the await so they can be
                            // compared with the fields when the answer arrives.
                            string verifiedCode = txtAccountCode.Text, verifiedAmount = txtTransferAmount.Text;
                            strJsonData = await apiCall.GetSingleRecord("Transaction", "Verify_Receiver_AccountCode", "EncodedArguments=" + EncodeArguments);
                            // An edit made while the server answered has reset the form: this
                            // answer is for the old fields.
                            if (txtAccountCode.Text != verifiedCode || txtTransferAmount.Text != verifiedAmount)
                                return;
                            // An empty answer is treated as a failed request; the user is asked to
                            // retry and the form stays unverified.
                            if (strJsonData == "")
                            {
                                lbWarningTitle.Text = "Verification Process:";
                                lbWarningTitle.TextColor = Color.Red;
                                lbWarning.Text = "Failed to verify the account code, please try again!";
                                lbWarning.TextColor = Color.FromHex("#FAA57A");
                                return;
                            }
                            Verified_Account_Info_DataSet verified_Account_Info_DataSet = JsonConvert.DeserializeObject<Verified_Account_Info_DataSet>(strJsonData);

                            // All three fields of the answer are encoded and are decoded the same
                            // way before they are split.
                            string DecodedDataVerificationResult = dataWork.Decode_Password(verified_Account_Info_DataSet.VerificationResult);
                            string DecodedDataAccountName = dataWork.Decode_Password(verified_Account_Info_DataSet.AccountName);
                            string DecodedDataPhone1 = dataWork.Decode_Password(verified_Account_Info_DataSet.Phone1);

                            // Each decoded value is split at its first underscore: for a
                            // verification result of "ABC_1" the code is "ABC" and the status "1".
                            // With no underscore IndexOf gives -1, so this line throws, while the
                            // lines below keep the whole string.
                            string AccCode_X = DecodedDataVerificationResult.Substring(0, DecodedDataVerificationResult.IndexOf('_'));
                            string X_AccCode_Verified_Status = DecodedDataVerificationResult.Substring(DecodedDataVerificationResult.IndexOf('_') + 1, DecodedDataVerificationResult.Length - (DecodedDataVerificationResult.IndexOf('_') + 1));
                            // Only the part after the underscore of the name and phone is shown to
                            // the user.
                            string AccName_Y = DecodedDataAccountName.Substring(DecodedDataAccountName.IndexOf('_') + 1, DecodedDataAccountName.Length - (DecodedDataAccountName.IndexOf('_') + 1));
                            string acPhone = DecodedDataPhone1.Substring(DecodedDataPhone1.IndexOf('_') + 1, DecodedDataPhone1.Length - (DecodedDataPhone1.IndexOf('_') + 1));

                            // The answer counts only when the code it echoes back is the sender's
                            // own code and the status is exactly "1"; anything else is reported as
                            // an invalid account code.
                            if (AccCode_X == Global_Variable.AccCode && X_AccCode_Verified_Status == "1")
                            {
                                Failed_Block.IsVisible = false;
                                Success_Block.IsVisible = true;
                                btMoneyTransfer.IsVisible = true;
                                lbAccountTitle.Text = AccName_Y;
                                lbContactNo.Text = acPhone;
                                btnVerifyAccount.Source = "Verified.png";

                                // These globals are written only on this successful path, so they
                                // hold the values that the transfer button now on screen stands
                                // for.
                                Global_Variable.TransferAmount = Convert.ToDecimal(txtTransferAmount.Text);
                                Global_Variable.DestinationAccountCode = txtAccountCode.Text;
                                Global_Variable.DestinationAccountTitle = AccName_Y;

                                txtAccountCodeFram.BorderColor = Color.Green;
                                txtTransferAmountFram.BorderColor = Color.Green;
                            }
                            else
                            {
                                Failed_Block.IsVisible = true;
                                Success_Block.IsVisible = false;
                                btMoneyTransfer.IsVisible = false;
                                lbWarningTitle.Text = "Account Code Result:";
                                lbWarningTitle.TextColor = Color.Red;
                                lbWarning.Text = "Account Code is invalid!";
                                lbWarning.TextColor = Color.FromHex("#FAA57A");
                                btnVerifyAccount.Source = "NonVerify.png";
                                txtAccountCodeFram.BorderColor = Color.Red;
                            }
                        }

                        else
                        {
                            Failed_Block.IsVisible = true;
                            Success_Block.IsVisible = false;
                            btMoneyTransfer.IsVisible = false;
                            lbWarningTitle.Text = "Transfer Amount Result:";
                            lbWarningTitle.TextColor = Color.Red;
                            lbWarning.Text = "Insufficient Balance!";
                            lbWarning.TextColor = Color.FromHex("#FAA57A");
                            btnVerifyAccount.Source = "NonVerify.png";
                            txtTransferAmountFram.BorderColor = Color.Red;
                        }
                    }
                    else
                    {
                        Failed_Block.IsVisible = true;
                        Success_Block.IsVisible = false;
                        btMoneyTransfer.IsVisible = false;
                        lbWarningTitle.Text = "Transfer Amount Result:";
                        lbWarningTitle.TextColor = Color.Red;
                        lbWarning.Text = "Amount should be greater than zero!";
                        lbWarning.TextColor = Color.FromHex("#FAA57A");
                        btnVerifyAccount.Source = "NonVerify.png";
                        txtTransferAmountFram.BorderColor = Color.Red;
                    }
                }

                else
                {
                    Failed_Block.IsVisible = true;
                    Success_Block.IsVisible = false;
                    btMoneyTransfer.IsVisible = false;
                    lbWarningTitle.Text = "Transfer Amount Result:";
                    lbWarningTitle.TextColor = Color.Red;
                    lbWarning.Text = "Kindly enter decimal value";
                    lbWarning.TextColor = Color.FromHex("#FAA57A");
                    btnVerifyAccount.Source = "NonVerify.png";
                    txtTransferAmountFram.BorderColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// Pressing the verify icon runs the same checks as the automatic run after a QR scan.
        /// </summary>
        async void btnVerifyAccount_Click(System.Object sender, System.EventArgs e)
        {
            Verification_Process();
        }

        /// <summary>
        /// Any edit hides the result and the transfer button and greys both frames, forcing a new
        /// verification of the current values.
        /// </summary>
        void txtAccountCode_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            Failed_Block.IsVisible = false;
            Success_Block.IsVisible = false;
            btMoneyTransfer.IsVisible = false;
            btnVerifyAccount.Source = "NonVerify.png";
            txtAccountCodeFram.BorderColor = Color.LightGray;
            txtTransferAmountFram.BorderColor = Color.LightGray;
        }

        async void btMoneyTransfer_Clicked(System.Object sender, System.EventArgs e)
        {
            // The flag value 2 and a reference to this page are stored before the popup opens, so
            // both are already set when the security-code popup starts.
            Global_Variable.SecurityCodePageFlag = 2;
            Global_Variable._trans_TransferGlobal = this;
            await PopupNavigation.Instance.PushAsync(new SecurityPages.SecurityCode_Popup(), true);
        }

        /// <summary>
        /// Same reset as for the account code field, so changing the amount also needs a new
        /// verification.
        /// </summary>
        void txtTransferAmount_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            Failed_Block.IsVisible = false;
            Success_Block.IsVisible = false;
            btMoneyTransfer.IsVisible = false;
            btnVerifyAccount.Source = "NonVerify.png";
            txtAccountCodeFram.BorderColor = Color.LightGray;
            txtTransferAmountFram.BorderColor = Color.LightGray;
        }

        /// <summary>
        /// Opens the scanner page; a code placed in Global_Variable.QR_Code_AccCode is picked up by
        /// OnAppearing_Work when this page shows again.
        /// </summary>
        async void QRCode_Tapped(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new QR_Code(), false);
        }
    }
}
