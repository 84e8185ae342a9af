/*
 * Checks that Init records when the token expires and joins the user's names, and that Clear
 * resets every TestSession field.
 */
using Obravel.Protocol.Http.Interfaces;
using Xunit;

namespace Obravel.Protocol.Http.Tests
{
    public class SessionTests
    {
        [Fact]
        public void InitStoresWhenTheTokenExpires()
        {
            var session = new TestSession();
            // The expiry argument is taken relative to now. 3600 leaves the token valid, while -60
            // puts the expiry in the past, so IsTokenExpired turns true. UserName joins first and
            // last name with one space.
            session.Init("token", "Bearer", 3600, 5, "First", "Last", 1, 3);

            Assert.False(session.IsTokenExpired());
            Assert.Equal("First Last", session.UserName());

            session.Init("token", "Bearer", -60, 5, "First", "Last", 1, 3);
            Assert.True(session.IsTokenExpired());
        }

        [Fact]
        public void ClearResetsWhatInitSetAndTheOtherFields()
        {
            // Fields that Init never touches are also set first. After Clear, AcceptLanguage must
            // be "" rather than null, and every other field must be zero or null.
            var session = new TestSession { UserAppX = 9, AcceptLanguage = "en", CurrentProviderKey = "key" };
            session.Init("token", "Bearer", 3600, 5, "First", "Last", 1, 3);

            session.Clear();

            Assert.Equal(new object[] { 0L, null, null, 0L, "", 0L, null, null, (byte)0, null, (byte)0 }, new object[]
            {
                session.UserAppX, session.UserAppAccessToken, session.UserAppTokenType, session.UserAppTokenExpires,
                session.AcceptLanguage, session.UserId, session.FirstName, session.LastName,
                session.CurrentLoginProvider, session.CurrentProviderKey, session.LoginProviders
            });
        }
    }
}
