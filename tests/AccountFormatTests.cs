/*
 * Checks NetLogicFunc.CheckAccountFormat against one good account and password, which must pass
 * without opening the popup, and six bad pairs, one per rule. Each bad pair must return false and
 * show the popup text for its UI_Login_ key, and OK must close the popup before the next case
 * runs.
 */
using Xunit;

public class AccountFormatTests
{
    [Fact]
    public void CheckAccountFormatPassesGoodInputAndShowsEachRulesDialog()
    {
        using (TestGame game = new TestGame())
        {
            Assert.True(NetLogicFunc.CheckAccountFormat("a.b@c.d0XYZ12345", "Ab3456789012345z"));
            Assert.False(UIPopupDialog.Instance.gameObject.activeSelf);
            // The lengths mark the bounds: a 5-character account fails and the 8-character one
            // passes, and a 16-character password passes while a 17-character one fails. The good
            // account also shows that '.' and '@' are allowed.
            string[,] cases =
            {
                { "", "secret01", "AccountNull" }, { "abc12", "secret01", "AccountLengthError" }, { "tester_01", "secret01", "AccountError" },
                { "tester01", "", "PswNull" }, { "tester01", "a2345678901234567", "PswLengthError" }, { "tester01", "secret.01", "PswError" },
            };
            for (int i = 0; i < cases.GetLength(0); i++)
            {
                Assert.False(NetLogicFunc.CheckAccountFormat(cases[i, 0], cases[i, 1]));
                string key = "UI_Login_" + cases[i, 2];
                Assert.Equal(UICommon.GetString(key), TestGame.Text("UIPopupDialog/textLabel"));
                // The key must resolve to a real text; otherwise a label showing the bare key
                // would still match the assert above.
                Assert.NotEqual(key, UICommon.GetString(key));
                game.Click("UIPopupDialog", "OnClickOK");
                Assert.False(UIPopupDialog.Instance.gameObject.activeSelf);
            }
        }
    }
}
