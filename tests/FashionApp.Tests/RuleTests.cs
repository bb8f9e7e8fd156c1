/*
 * Checks the rules and failure paths under the user jobs. It covers how a saved login picks the
 * first page, what the app does when the server is stopped or sends a reply it cannot read, the
 * warnings each form gives, the password strength levels, when check-out is allowed, and the cart
 * store's insert, update and delete. Most tests drive the app through Session as JobTests does.
 * They break the server mid-test with Server.Stop, or with Session.ServerAnswers, which puts a
 * listener at the same address that answers every call with a fixed reply.
 */
using System.Collections.Specialized;
using System.Diagnostics;
using System.Text.Json;
using FashionApp.Classes;
using Xunit;

namespace FashionApp.Tests
{
    /// <summary>The rules and error paths the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// The demo account's code and password, used both to log in and as the transaction
        /// password.
        /// </summary>
        const string Demo = "CUSAC-0001", DemoPassword = "123@ABC.com";

        /// <summary>Another user's transfer, made on the server as that user's app makes it.</summary>
        internal static void TransferOnServer(Session s, string from, string to, string txPassword, string amount)
        {
            // Makes two calls as the sender's app makes them. First the transaction password,
            // encoded as code_password, is verified and the reply's SecurityKey is taken. Then the
            // transfer is posted with that key as a one-element JSON array of encoded codes and
            // amount.
            var code = new DataWork();
            var check = s.Server.Answer("Transaction/VerifyTransactionPassword",
                new NameValueCollection { ["EncodedArguments"] = code.Encode_Password(from + "_" + txPassword) }, "");
            // Answer's result is serialized and parsed again so that SecurityKey can be read by
            // name whatever type the result has.
            var key = JsonDocument.Parse(JsonSerializer.Serialize(check)).RootElement.GetProperty("SecurityKey").GetString();
            var body = JsonSerializer.Serialize(new[] { new { Sender_AccCode = code.Encode_Password(from), Receiver_AccCode = code.Encode_Password(to), SecurityKey = key, Amount = code.Encode_Password(amount) } });
            // The transfer travels in the request body with an empty query.
            s.Server.Answer("Transaction/Verify_And_Transfer_Cash_Amount", new NameValueCollection(), body);
        }

        [Theory]
        [InlineData("True", "ShopPage")]
        [InlineData("False", "LoginPage")]
        public void Start_WithSavedLogin_FollowsKeepPassword(string keepPassword, string page)
        {
            // With the saved login, KeepPassword True opens home and False opens the login page.
            var s = Session.Start(Demo, keepPassword);
            Assert.Equal(page, s.Page);
        }

        [Fact]
        public void Start_WithTheServerDown_OpensHome_ShowsNoBalance_AndPollsWithoutSpinning()
        {
            // With serverUp false the server stops at once, so every fetch fails.
            var s = Session.Start(Demo, serverUp: false);
            Assert.Equal("ShopPage", s.Page);
            s.Do("tab Transaction");
            // Session.Start sets the balance to 0 and no fetch succeeds, so 0 shows.
            Assert.Equal("0", JobTests.After(s, "Your Balance:"));
            // The first wait runs past at least one poll. The whole test process must then use
            // under 1 second of CPU during the next 2 seconds, which a thread retrying in a tight
            // loop would exceed.
            s.Do("wait 10.5");
            var cpu = Process.GetCurrentProcess().TotalProcessorTime;
            s.Do("wait 2");
            Assert.True(Process.GetCurrentProcess().TotalProcessorTime - cpu < TimeSpan.FromSeconds(1), "a thread spins");
        }

        [Theory]
        [InlineData("ShopPage", "Search Obredor.com")]
        [InlineData("ItemListPage", "Search1")]
        [InlineData("ItemDescription", "Search1")]
        [InlineData("CartPage", "Search Obredor.com")]
        public void Search_WithTheServerDown_KeepsTheShownResults_WhoseAddToCartStillWorks(string page, string box)
        {
            // Each case reaches its page and the search box that page has; item details are
            // reached through a pen search.
            var s = Session.Start(Demo);
            if (page == "ItemListPage")
                s.Tap("Shirts");
            if (page == "ItemDescription")
            {
                s.Type("Search Obredor.com", "pen");
                s.Tap("Gel Pen Set");
            }
            if (page == "CartPage")
                s.Do("tab Cart");
            Assert.Equal(page, s.Page);
            // The first search runs with the server up. After the stop the second search gets no
            // answer, yet the shirt results stay, so the first Add to Cart still stores MSID 111
            // as the only row in a cart Start emptied.
            s.Type(box, "shirt");
            s.Server.Stop();
            s.Type(box, "shirts");
            s.Tap("[Add to Cart]");
            Assert.Equal(111, Assert.Single(Session.Store.GetCartInfoList()).MSID);
        }

        [Fact]
        public void ItemDetails_WithNoRowsOrAnEmptyReply_OpenEmpty_AndDoNotFreeze()
        {
            var s = Session.Start(Demo);
            s.Tap("Shirts");
            // ServerAnswers stops the server and answers first with an empty JSON array, then with
            // an empty body; details opens both times, and after the empty body no item name
            // shows.
            s.ServerAnswers("[]");
            s.Tap("Oxford Shirt");
            Assert.Equal("ItemDescription", s.Page);
            s.Do("back");
            s.ServerAnswers("");
            s.Tap("Oxford Shirt");
            Assert.Equal("ItemDescription", s.Page);
            Assert.False(s.Shows("Oxford Shirt"));
        }

        [Fact]
        public void LogIn_EmptyFields_WrongPassword_UnknownCode_EachWarn()
        {
            // A saved login with KeepPassword False starts on the login page.
            var s = Session.Start(Demo, "False");
            // Empty fields, a wrong password and an unknown code each give their own warning, and
            // the page stays on login.
            s.Tap("[Login]");
            Assert.True(s.Shows("Kindly enter account code and password!"));
            s.LogIn(Demo, "wrong");
            Assert.True(s.Shows("Your Password is Invalid!"));
            s.LogIn("CUSAC-9999", DemoPassword);
            Assert.True(s.Shows("Wrong Account Code or Password! Please try again."));
            Assert.Equal("LoginPage", s.Page);
        }

        [Fact]
        public void LogIn_AsAnotherAccountAfterSignOut_CartAndTransactionShowThatAccountsBalance()
        {
            // After the demo account signs out, logging in as CUSAC-0003 must show that account's
            // 300.00, not the demo account's 5000, on both pages.
            var s = Session.Start(Demo);
            s.Do("tab About");
            s.Tap("[Account]");
            s.Tap("[Sign-out]");
            s.Do("Yes");
            s.LogIn("CUSAC-0003", "Third#Pass3");
            s.Do("tab Cart");
            Assert.Equal("300.00", JobTests.After(s, "Balance:"));
            s.Do("tab Transaction");
            Assert.Equal("300.00", JobTests.After(s, "Your Balance:"));
        }

        [Fact]
        public void Transfer_Verify_RefusesEmptyOwnNotANumberZeroPastBalanceAndUnknown()
        {
            var s = Session.Start(Demo);
            s.Do("tab Transaction");
            // Each row holds an amount, a receiver and the expected warning. The own code in lower
            // case is still refused, so the match ignores case; 5000.01 is one cent past the 5000
            // balance.
            var cases = new[]
            {
                ("", "CUSAC-0002", "Enter transfer amount and account code!"),
                ("100", "cusac-0001", "Same account transfer is blocked"),
                ("ten", "CUSAC-0002", "Kindly enter decimal value"),
                ("0", "CUSAC-0002", "Amount should be greater than zero!"),
                ("5000.01", "CUSAC-0002", "Insufficient Balance!"),
                ("100", "CUSAC-9999", "Account Code is invalid!"),
            };
            // The same form is reused, and every refused check must keep the Transfer button
            // hidden.
            foreach (var (amount, receiver, warning) in cases)
            {
                s.Type("txtTransferAmount", amount);
                s.Type("txtAccountCode", receiver);
                s.Tap("[image NonVerify.png]");
                Assert.True(s.Shows(warning), warning + "\n" + s.Screen);
                Assert.False(s.Shows("[Transfer]"));
            }
            s.Type("txtTransferAmount", "100");
            s.Type("txtAccountCode", "CUSAC-0002");
            // With the server stopped, valid input fails at the receiver lookup with its own
            // message.
            s.Server.Stop();
            s.Tap("[image NonVerify.png]");
            Assert.True(s.Shows("Failed to verify the account code, please try again!"));
        }

        [Fact]
        public void Transfer_AReplyTheAppCannotRead_SaysTheTransferFailed()
        {
            var s = Session.Start(Demo);
            s.Do("tab Transaction");
            s.Type("txtTransferAmount", "100");
            s.Type("txtAccountCode", "CUSAC-0002");
            s.Tap("[image NonVerify.png]");
            s.Tap("[Transfer]");
            s.EnterSecurityCode(DemoPassword);
            // The server is swapped after the password check, so only the confirm call gets the
            // reply the app cannot read.
            s.ServerAnswers("<html>");
            s.Tap("[Yes Confirm]");
            Assert.True(s.Shows("Failed to process your transaction please try again!"));
        }

        [Fact]
        public void MobileCredit_AReplyTheAppCannotRead_SaysTheRechargeFailed()
        {
            var s = Session.Start(Demo);
            s.Do("tab Transaction");
            s.Tap("[Mobile Credits]");
            s.Type("txtRechargingAmount", "20");
            s.Type("txtContactNumber", "0791234567");
            s.Tap("[image NonVerify.png]");
            s.Tap("[Recharge]");
            s.EnterSecurityCode(DemoPassword);
            // As in the transfer test, only the recharge confirm call meets the broken server.
            s.ServerAnswers("<html>");
            s.Tap("[Yes Confirm]");
            Assert.True(s.Shows("Failed to process your transaction please try again!"));
        }

        [Fact]
        public void MobileCredit_NumberPrefixesAndLengths_NameTheNetworkOrAreRefused()
        {
            var s = Session.Start(Demo);
            s.Do("tab Transaction");
            s.Tap("[Mobile Credits]");
            // Numbers written with 0, +93, 0093 and 93 each name the network of their prefix: 070,
            // 072, 073, 076. 079123456 is refused as one digit shorter than 0791234567, 0751234567
            // because 075 names no network, and +9379123456 as one digit short.
            var cases = new[]
            {
                ("0701234567", "Afghan Wireless"), ("+93721234567", "Roshan"), ("0093731234567", "Etisalat"),
                ("93761234567", "MTN"), ("079123456", null), ("0751234567", null), ("+9379123456", null),
            };
            foreach (var (number, network) in cases)
            {
                s.Type("txtRechargingAmount", "10");
                s.Type("txtContactNumber", number);
                s.Tap("[image NonVerify.png]");
                // A refused number must show the warning; an accepted one must show its network
                // and the Recharge button.
                Assert.True(network == null ? s.Shows("Mobile Number is invalid!") : s.Shows(network) && s.Shows("[Recharge]"), number + "\n" + s.Screen);
            }
        }

        [Fact]
        public void ChangePassword_EmptySameMismatchedWeakAndWrongOld_EachWarn()
        {
            var s = Session.Start(Demo);
            s.Do("tab About");
            s.Tap("[Account]");
            s.Tap("[Change Account Password]");
            // Rows give the old, new and retyped passwords and the warning, each tried in turn on
            // the same form. The same-password row warns even though Same#Pass99 is not the real
            // old password, and abcdefgh is rated Weak, as in the PasswordAdvisor test.
            var cases = new[]
            {
                ("", "New#Pass99", "New#Pass99", "Kindly enter password in text boxes!"),
                ("Same#Pass99", "Same#Pass99", "Same#Pass99", "New Password must be different from old one!"),
                (DemoPassword, "New#Pass99", "New#Pass98", "New Password and retype password must be same!"),
                (DemoPassword, "abcdefgh", "abcdefgh", "Weak Password!"),
                ("Wrong#Old1", "New#Pass99", "New#Pass99", "Your Old Password is invalid!"),
            };
            foreach (var (old, password, retype, warning) in cases)
            {
                s.Type("txtOldPassword", old);
                s.Type("txtNewPassword", password);
                s.Type("txtRetypeNewPassword", retype);
                s.Tap("[Change]");
                Assert.True(s.Shows(warning), warning + "\n" + s.Screen);
            }
            // With the server down a valid change fails with the app's message, which is matched
            // exactly as the app writes it.
            s.Server.Stop();
            s.Type("txtOldPassword", DemoPassword);
            s.Type("txtNewPassword", "New#Pass99");
            s.Type("txtRetypeNewPassword", "New#Pass99");
            s.Tap("[Change]");
            Assert.True(s.Shows("Faild to change your password!"));
        }

        /// <summary>
        /// Each row adds one thing to the last: eight characters, then a digit, an upper-case
        /// letter and a symbol, and each addition raises the level by one.
        /// </summary>
        [Theory]
        [InlineData("", PasswordScore.Blank)]
        [InlineData("abc", PasswordScore.VeryWeak)]
        [InlineData("abcdefgh", PasswordScore.Weak)]
        [InlineData("abcdefg1", PasswordScore.Medium)]
        [InlineData("Abcdefg1", PasswordScore.Strong)]
        [InlineData("Abcdefg1!", PasswordScore.VeryStrong)]
        public void PasswordAdvisor_RatesEachLevel(string password, PasswordScore score)
            => Assert.Equal(score, PasswordAdvisor.CheckStrength(password));

        [Fact]
        public void CheckOut_IsEnabledOnlyWhileTheAmountIsAboveZeroAndWithinTheBalance()
        {
            // CUSAC-0003 holds 300 and a pen costs 90. An empty cart totals 0, so check-out is
            // disabled. One pen is 90, and two taps of [+] make three pens at 270, still within
            // 300. A third tap makes 360, past the balance, so check-out is disabled.
            var s = Session.Start("CUSAC-0003");
            s.Do("tab Cart");
            Assert.True(s.Shows("[Check-Out] (disabled)"));
            s.Do("tab Home");
            s.Type("Search Obredor.com", "pen");
            s.Tap("[Add to Cart]");
            s.Do("tab Cart");
            Assert.True(s.Shows("[Check-Out]") && !s.Shows("[Check-Out] (disabled)"));
            s.Tap("[+]");
            s.Tap("[+]");
            Assert.True(s.Shows("[Check-Out]") && !s.Shows("[Check-Out] (disabled)"));
            s.Tap("[+]");
            Assert.True(s.Shows("[Check-Out] (disabled)"));
        }

        [Fact]
        public void CheckOut_EmptyOrWrongSecurityCode_Warns_AndCancelClosesThePopup()
        {
            var s = Session.Start(Demo);
            s.Type("Search Obredor.com", "pen");
            s.Tap("[Add to Cart]");
            s.Do("tab Cart");
            s.Tap("[Check-Out]");
            // OK with the password box empty warns; a wrong password warns and keeps the popup;
            // Cancel closes it and leaves the cart row in place.
            s.Tap("[OK]");
            Assert.True(s.Shows("Enter Security Password First!"));
            s.EnterSecurityCode("wrong");
            Assert.True(s.Shows("Your Password is Invalid!"));
            Assert.Equal("SecurityCode_Popup (popup)", s.Page);
            s.Tap("[Cancel]");
            Assert.Equal("CartPage", s.Page);
            Assert.Single(Session.Store.GetCartInfoList());
        }

        [Fact]
        public void CheckOut_AReplyTheAppCannotRead_SaysTheOrderFailed_AndConfirmingAgainPostsEachLineOnce()
        {
            var s = Session.Start(Demo);
            s.Type("Search Obredor.com", "pen");
            s.Tap("[Add to Cart]");
            s.Do("tab Cart");
            s.Tap("[Check-Out]");
            s.EnterSecurityCode(DemoPassword);
            // Only the confirm call meets the broken server. Posted records the second confirm's
            // body, and that body must be a JSON array holding the single cart line once.
            s.ServerAnswers("<html>");
            s.Tap("[Yes Confirm]");
            Assert.True(s.Shows("Failed to process your order please try again!"));
            s.Tap("[Yes Confirm]");
            Assert.Single(JsonDocument.Parse(s.Posted.Last()).RootElement.EnumerateArray());
        }

        [Fact]
        public void History_WithTheServerDown_ListsNothing_AndTheAppGoesOn()
        {
            var s = Session.Start(Demo);
            // The server stops before History opens, so each history page lists nothing; the
            // buttons must still switch pages, and Do fails the test if an app error line appears.
            s.Server.Stop();
            s.Do("tab History");
            s.Tap("[Transfer]");
            s.Tap("[Wi.De.]");
            s.Tap("[Credits]");
            Assert.Equal("CreditPage", s.Page);
        }

        [Fact]
        public void Store_Cart_InsertsOrUpdatesByMSID_SharesOneOrderId_UpdatesQuantity_AndDeletes()
        {
            // Session.Start is called here only to point the store at the test folder and empty
            // its cart.
            Session.Start();
            var store = Session.Store;
            // Inserting MSID 111 again replaces its row, so the quantity becomes 1, not 4.
            store.UpdateOrInsertCartInfo(new CartTable { MSID = 111, Price = 15, Quantity = 3 });
            store.UpdateOrInsertCartInfo(new CartTable { MSID = 111, Price = 15, Quantity = 1 });
            store.UpdateOrInsertCartInfo(new CartTable { MSID = 112, Price = 18, Quantity = 1 });
            var rows = store.GetCartInfoList();
            Assert.Equal(new[] { 111L, 112L }, rows.Select(r => r.MSID).OrderBy(m => m));
            Assert.Equal(1, store.GetCartInfo(111).Quantity);
            // Every row shares one OrderID, and it is not 0.
            Assert.Single(rows.Select(r => r.OrderID).Distinct());
            Assert.NotEqual(0, rows[0].OrderID);
            // UpdateCartQuantity sets MSID 112 to 5 and reports success.
            Assert.True(store.UpdateCartQuantity(new CartTable { MSID = 112, Quantity = 5 }));
            Assert.Equal(5, store.GetCartInfo(112).Quantity);
            // Deleting 111 succeeds once; the second call finds no row and returns false.
            Assert.True(store.DeleteSingleCart(111));
            Assert.False(store.DeleteSingleCart(111));
            Assert.Null(store.GetCartInfo(111));
            Assert.True(store.DeleteALLCart());
            Assert.Empty(store.GetCartInfoList());
        }
    }
}
