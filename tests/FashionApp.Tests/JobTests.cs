/*
 * Drives the app end to end through Session, one test for each user job. Each test starts a fresh
 * server and local store, then taps and types by the text of screen lines. It checks the page
 * named on the header line, the lines shown, and state read back from the local store or the
 * server. Tests that call Session.Start(Demo) save the demo login first and open on home; the
 * others begin at the welcome slides. Money checks start from the demo account's 5000, so each
 * expected figure is 5000 minus what the test spends.
 */
using Xunit;

namespace FashionApp.Tests
{
    /// <summary>One test for each job the app offers, from App's start, as a user works it.</summary>
    public class JobTests
    {
        /// <summary>
        /// The demo account's code and password; the same password also answers the
        /// transaction-password popup in EnterSecurityCode calls.
        /// </summary>
        const string Demo = "CUSAC-0001", DemoPassword = "123@ABC.com";

        /// <summary>
        /// Counts only lines that equal the text exactly, so a line that merely starts with it,
        /// which Shows would accept, is not counted.
        /// </summary>
        static int Count(Session s, string text) => s.Lines.Count(l => l == text);

        /// <summary>
        /// Reads the value on the line after a label, such as the figure after Items:. IndexOf
        /// needs an exact match; a label not on screen gives -1 + 1 = 0, so the screen's first line
        /// comes back and the caller's assertion fails on that value.
        /// </summary>
        internal static string After(Session s, string label)
        {
            var lines = s.Lines;
            return lines[lines.IndexOf(label) + 1];
        }

        [Fact]
        public void Start_WithoutSavedLogin_ShowsSlidesThatMoveOn_AndLogInOpensLoginPage()
        {
            // With no saved login the app opens on the welcome slides.
            var s = Session.Start();
            Assert.Equal("WelcomePage", s.Page);
            Assert.True(s.Shows("About Obredor Express"));
            // Five and a half seconds of waiting is enough for the slides to move on to the next
            // text.
            s.Do("wait 5.5");
            Assert.True(s.Shows("How This App Works?"));
            s.Tap("[Log in]");
            Assert.Equal("LoginPage", s.Page);
        }

        [Fact]
        public void LogIn_PrivacyPolicyThenDemoAccount_SavesLoginAndOpensHome()
        {
            var s = Session.Start();
            s.Tap("[Log in]");
            // The privacy page holds a web view, listed as a [web url] line.
            s.Tap("Privacy Policy");
            Assert.Equal("PrivacyPolicy", s.Page);
            Assert.True(s.Shows("[web https://shop.example/privacy-policy/home]"));
            s.Do("back");
            // The demo button logs in and saves the login with KeepPassword "True", which a later
            // start follows to open home directly.
            s.Tap("Continue with demo account");
            Assert.Equal("ShopPage", s.Page);
            var saved = Session.Store.GetLoginInfo();
            Assert.Equal(Demo, saved.AccountCode);
            Assert.Equal("True", saved.KeepPassword);
        }

        [Fact]
        public void Home_ShowsBannersThatMove_AndRowsWhoseCardsOpenItemLists()
        {
            var s = Session.Start(Demo);
            Assert.Equal("ShopPage", s.Page);
            Assert.True(s.Shows("New Season"));
            Assert.True(s.Shows("Men's Fashion") && s.Shows("Stationery") && s.Shows("Pens"));
            // After the wait the first banner is gone and the next one shows.
            s.Do("wait 5.5");
            Assert.False(s.Shows("New Season"));
            Assert.True(s.Shows("Just In"));
            // Pens is a card in the Stationery row; its list shows Gel Pen Set on four lines.
            s.Tap("Pens");
            Assert.Equal("ItemListPage", s.Page);
            Assert.Equal(4, Count(s, "Gel Pen Set"));
        }

        [Fact]
        public void Search_AddsToCart_OpensDetails_AndClearingRestoresHome()
        {
            var s = Session.Start(Demo);
            // A search replaces the home rows with results: four lines name Oxford Shirt and the
            // category rows are gone.
            s.Type("Search Obredor.com", "shirt");
            Assert.Equal(4, Count(s, "Oxford Shirt"));
            Assert.False(s.Shows("Men's Fashion"));
            // Tap takes the first [Add to Cart] line, so the first result is added; its button
            // goes away, leaving three, and the store holds one row, MSID 111 with quantity 1.
            s.Tap("[Add to Cart]");
            Assert.Equal(3, Count(s, "[Add to Cart]"));
            var row = Assert.Single(Session.Store.GetCartInfoList());
            Assert.Equal((111L, 1), (row.MSID, row.Quantity));
            s.Tap("Oxford Shirt");
            Assert.Equal("ItemDescription", s.Page);
            // Details of an item already in the cart show its add button disabled.
            Assert.True(s.Shows("[Already in Cart] (disabled)"));
            s.Do("back");
            // Clearing the search box brings the home rows back.
            s.Type("Search Obredor.com", "");
            Assert.True(s.Shows("Men's Fashion"));
        }

        [Fact]
        public void ItemList_AddsToCart_OpensDetails_AndGoesBack()
        {
            var s = Session.Start(Demo);
            // Puts MSID 111 in the cart, then clears the search so the Shirts row returns.
            s.Type("Search Obredor.com", "shirt");
            s.Tap("[Add to Cart]");
            s.Type("Search Obredor.com", "");
            s.Tap("Shirts");
            Assert.Equal("ItemListPage", s.Page);
            // The shirt already in the cart shows no add button, so three remain; adding the first
            // of them stores MSID 112.
            Assert.Equal(3, Count(s, "[Add to Cart]"));
            s.Tap("[Add to Cart]");
            Assert.Equal(2, Count(s, "[Add to Cart]"));
            Assert.NotNull(Session.Store.GetCartInfo(112));
            s.Tap("Oxford Shirt");
            Assert.Equal("ItemDescription", s.Page);
            // The back arrow goes back one page at a time: details, then list, then home.
            s.Tap("[image arrow_left.png]");
            Assert.Equal("ItemListPage", s.Page);
            s.Tap("[image arrow_left.png]");
            Assert.Equal("ShopPage", s.Page);
        }

        [Fact]
        public void ItemDetails_VariantAndSizeChangePrice_AddToCart_AndZoom()
        {
            var s = Session.Start(Demo);
            s.Type("Search Obredor.com", "shirt");
            s.Tap("Oxford Shirt");
            // Details show the item code and a description naming the item's range.
            Assert.True(s.Shows("ST-001") && s.Shows("A oxford shirt from the Men's Fashion range."));
            Assert.True(s.Shows("Price : 15.00") && s.Shows("Size : S"));
            // Black raises the price from 15.00 to 17.00, and XL then raises it to 20.00 and fills
            // the size line.
            s.Tap("Black");
            Assert.True(s.Shows("Price : 17.00"));
            s.Tap("XL");
            Assert.True(s.Shows("Price : 20.00") && s.Shows("Size : XL"));
            s.Tap("[Add to Cart]");
            Assert.True(s.Shows("[Already in Cart] (disabled)"));
            // The Black XL choice is stored as cart row MSID 122 with quantity 1.
            Assert.Equal(1, Session.Store.GetCartInfo(122).Quantity);
            // Tapping the picture opens a zoom popup; the close image returns to details.
            s.Tap("[image picture]");
            Assert.Equal("ItemDescription_Popup (popup)", s.Page);
            s.Tap("[image CloseButton.png]");
            Assert.Equal("ItemDescription", s.Page);
            // Details has its own search box, Search1; opening a result, going back and clearing
            // the box leaves three pictures on the page.
            s.Type("Search1", "pen");
            s.Tap("Gel Pen Set");
            s.Do("back");
            s.Type("Search1", "");
            Assert.Equal(3, Count(s, "[image picture]"));
            s.Tap("[image arrow_left.png]");
            Assert.Equal("ShopPage", s.Page);
        }

        [Fact]
        public void Cart_ShowsTotals_AndPlusMinusRemoveChangeThem()
        {
            var s = Session.Start();
            s.Tap("[Log in]");
            s.Tap("Continue with demo account");
            s.Type("Search Obredor.com", "shirt");
            // The first tap adds the first shirt result, whose button then goes away, so the
            // second tap adds the next one.
            s.Tap("[Add to Cart]");
            s.Tap("[Add to Cart]");
            s.Do("tab Cart");
            // The two items cost 15 and 18, so the amount is 33; the balance is the demo account's
            // 5000.00.
            Assert.Equal(("2", "33", "5000.00"), (After(s, "Items:"), After(s, "Amount:"), After(s, "Balance:")));
            Assert.Contains("[Check-Out]", s.Lines);
            // [+] and [-] act on the first cart row, the 15 shirt: 33 + 15 = 48 with three items,
            // then back to 33.
            s.Tap("[+]");
            Assert.Equal(("3", "48"), (After(s, "Items:"), After(s, "Amount:")));
            s.Tap("[-]");
            Assert.Equal(("2", "33"), (After(s, "Items:"), After(s, "Amount:")));
            // Remove also takes the first row, MSID 111, which leaves one item at 18.
            s.Tap("[Remove]");
            Assert.Equal(("1", "18"), (After(s, "Items:"), After(s, "Amount:")));
            Assert.Equal(112, Assert.Single(Session.Store.GetCartInfoList()).MSID);
        }

        [Fact]
        public void CheckOut_SendsOrder_EmptiesCart_LowersBalance_AndEntersHistory()
        {
            var s = Session.Start(Demo);
            // The pen costs 90, so checkout takes the balance from 5000 to 4910.
            s.Type("Search Obredor.com", "pen");
            s.Tap("[Add to Cart]");
            s.Do("tab Cart");
            // Check-Out first asks for the transaction password, then shows a confirmation popup
            // with the cart's count and total.
            s.Tap("[Check-Out]");
            s.EnterSecurityCode(DemoPassword);
            Assert.Equal("Order_Confirmation_Popup (popup)", s.Page);
            Assert.True(s.Shows("Total Item in Cart : 1") && s.Shows("Total amount of the Cart : 90"));
            s.Tap("[Yes Confirm]");
            Assert.Equal("CartPage", s.Page);
            Assert.Equal("0", After(s, "Items:"));
            Assert.Empty(Session.Store.GetCartInfoList());
            // ServerBalance asks the server itself, not the figure the app shows.
            Assert.Equal(4910m, s.ServerBalance(Demo));
            s.Do("tab History");
            Assert.True(s.Shows("Total No. of Items: 1 Total Amount 90.00"));
        }

        [Fact]
        public void History_ListsOrdersTransfersDepositsAndCredits_AndButtonsMoveBetweenThem()
        {
            var s = Session.Start(Demo);
            s.Do("tab History");
            Assert.Equal("StockHistoryPage", s.Page);
            // The history buttons switch among the order, deposit and withdrawal, transfer and
            // credit pages; the seeded 5000.00 deposit is listed.
            s.Tap("[Wi.De.]");
            Assert.Equal("Dep_WithPage", s.Page);
            Assert.True(s.Shows("Transaction Type : Deposit") && s.Shows("Amount: 5000.00"));
            s.Tap("[Transfer]");
            Assert.Equal("TransferPage", s.Page);
            s.Tap("[Credits]");
            Assert.Equal("CreditPage", s.Page);
            s.Tap("[Order]");
            Assert.Equal("StockHistoryPage", s.Page);
        }

        [Fact]
        public void Transfer_VerifiesReceiver_SendsAmount_MovesBothBalances_AndEntersHistory()
        {
            var s = Session.Start(Demo);
            s.Do("tab Transaction");
            s.Type("txtTransferAmount", "100");
            s.Type("txtAccountCode", "CUSAC-0002");
            // Tapping the not-verified image checks the amount and the receiver; a valid receiver
            // shows its name and phone and brings up the Transfer button.
            s.Tap("[image NonVerify.png]");
            Assert.True(s.Shows("Sara Ahmadi") && s.Shows("+93700000012"));
            s.Tap("[Transfer]");
            s.EnterSecurityCode(DemoPassword);
            Assert.Equal("Cash_Confirmation_Popup (popup)", s.Page);
            s.Tap("[Yes Confirm]");
            Assert.Equal("Trans_Transfer", s.Page);
            // The sender goes from 5000 to 4900 and the receiver rises by 100 to 1300.
            Assert.Equal((4900m, 1300m), (s.ServerBalance(Demo), s.ServerBalance("CUSAC-0002")));
            s.Do("tab History");
            s.Tap("[Transfer]");
            Assert.True(s.Shows("Transfer To CUSAC-0002 Sara Ahmadi") && s.Shows("Transfer Amount: 100.00"));
        }

        [Fact]
        public void Transfer_ScannedCode_FillsReceiverAndVerifiesIt()
        {
            var s = Session.Start(Demo);
            s.Do("tab Transaction");
            s.Type("txtTransferAmount", "50");
            // The QR image opens the scanner page; scanning CUSAC-0003 returns to the transfer
            // page with the entry filled and the receiver verified.
            s.Tap("[image QR_Code.png]");
            Assert.Equal("QR_Code", s.Page);
            s.Do("scan CUSAC-0003");
            Assert.Equal("Trans_Transfer", s.Page);
            Assert.True(s.Shows("[entry txtAccountCode] CUSAC-0003") && s.Shows("Omid Karimi"));
        }

        [Fact]
        public void MobileCredit_FindsNetwork_Recharges_LowersBalance_AndEntersHistory()
        {
            var s = Session.Start(Demo);
            s.Do("tab Transaction");
            // The Mobile Credits button switches the transaction page to recharging.
            s.Tap("[Mobile Credits]");
            s.Type("txtRechargingAmount", "20");
            s.Type("txtContactNumber", "0791234567");
            // Verifying names the network from the number's prefix; 079 gives Roshan.
            s.Tap("[image NonVerify.png]");
            Assert.True(s.Shows("Mobile number is ok ready to recharge!") && s.Shows("Roshan"));
            s.Tap("[Recharge]");
            s.EnterSecurityCode(DemoPassword);
            Assert.Equal("Credit_Confirmation_Popup (popup)", s.Page);
            s.Tap("[Yes Confirm]");
            // Recharging 20 from 5000 leaves 4980 on the server.
            Assert.Equal(4980m, s.ServerBalance(Demo));
            s.Do("tab History");
            s.Tap("[Credits]");
            Assert.True(s.Shows("Mobile No. & Network: 0791234567 Roshan") && s.Shows("Mobile Credit Amount: 20.00"));
        }

        [Fact]
        public void About_OpensChatAndDialer_ShowsAccountWithQRCode_AndSignOutForgetsLogin()
        {
            var s = Session.Start();
            s.Tap("[Log in]");
            s.Tap("Continue with demo account");
            s.Do("tab About");
            // A contact number opens a WhatsApp link: the + is stripped and the greeting escaped,
            // with a space as %20 and ! as %21.
            s.Tap("+10000000002");
            Assert.Contains("* open https://wa.me/10000000002?text=Assalamualakum%20Obredor%21", s.Screen);
            // The other number opens the dialer with a tel: link that keeps the +.
            s.Tap("+10000000001");
            Assert.Contains("* open tel:+10000000001", s.Screen);
            s.Tap("[About App]");
            Assert.Equal("AboutAppPage", s.Page);
            s.Tap("[Account]");
            Assert.Equal("AccountPage", s.Page);
            Assert.True(s.Shows(Demo) && s.Shows("[image picture]"));
            s.Tap("[Sign-out]");
            // No keeps the user signed in; Yes signs out to the login page and deletes the saved
            // login.
            s.Do("No");
            Assert.Equal("AccountPage", s.Page);
            s.Tap("[Sign-out]");
            s.Do("Yes");
            Assert.Equal("LoginPage", s.Page);
            Assert.Null(Session.Store.GetLoginInfo());
        }

        [Fact]
        public void ChangePassword_ChangesIt_AndTheNewPasswordLogsIn()
        {
            var s = Session.Start(Demo);
            s.Do("tab About");
            s.Tap("[Account]");
            s.Tap("[Change Account Password]");
            s.Type("txtOldPassword", DemoPassword);
            s.Type("txtNewPassword", "New#Pass99");
            s.Type("txtRetypeNewPassword", "New#Pass99");
            // The new password is then proved by signing out and logging in with it; each Session
            // loads a fresh server from seed.json, so other tests still see the old password.
            s.Tap("[Change]");
            Assert.True(s.Shows("Your Password has been changed successfully!"));
            s.Tap("[Go Back]");
            s.Tap("[Sign-out]");
            s.Do("Yes");
            s.LogIn(Demo, "New#Pass99");
            Assert.Equal("ShopPage", s.Page);
        }

        [Fact]
        public void Notifications_AreFetched_ShownInAPopup_AndTheBalanceIsFetchedAgain()
        {
            // Starts as the receiver, with KeepNotifications on so that Do leaves the notification
            // popup up for the test to check.
            var s = Session.Start("CUSAC-0002");
            s.KeepNotifications = true;
            // The demo account sends 250 through the server directly, as its own app would.
            RuleTests.TransferOnServer(s, "CUSAC-0001", "CUSAC-0002", DemoPassword, "250");
            // After 10.5 seconds the app has fetched the notification: the receiver's 1200, which
            // the transfer test's 1300 after 100 implies, plus 250 gives 1450.00.
            s.Do("wait 10.5");
            Assert.Contains("* notification: Amount received: 250.00 received from CUSAC-0001. Balance: 1450.00", s.Screen);
            Assert.Equal("Notification_Popup (popup)", s.Page);
            Assert.True(s.Shows("Amount received"));
            s.Tap("[OK]");
            // The transaction page shows the balance fetched again after the notification.
            s.Do("tab Transaction");
            Assert.Equal("1450.00", After(s, "Your Balance:"));
        }
    }
}
