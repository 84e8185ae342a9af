/*
 * Extension methods on ISessionPersistence that build a display name, check token expiry, fill the
 * session after login and reset it. Init stores expiry as an absolute value, CustomDate.Now plus
 * expiresSeconds, which IsTokenExpired later compares with CustomDate.Now.
 */
using Obravel.Common;

namespace Obravel.Protocol.Http.Interfaces
{
	public static class SessionPersistenceExt
	{
		public static string UserName(this ISessionPersistence sessionPersistence)
		{
			// A null name part becomes empty in interpolation, so after Clear this returns a
			// single space.
			return $"{sessionPersistence.FirstName} {sessionPersistence.LastName}";
		}
		
		public static bool IsTokenExpired(this ISessionPersistence sessionPersistence)
		{
			return sessionPersistence.UserAppTokenExpires < CustomDate.Now;
		}

		public static void Init(this ISessionPersistence sessionPersistence, string accessToken, string tokenType, int expiresSeconds, long userId, string firstName, string lastName,
				byte currentLoginProvider, byte loginProviders)
		{
			// Init leaves UserAppX, AcceptLanguage and CurrentProviderKey as they were.
			sessionPersistence.UserAppAccessToken = accessToken;
			sessionPersistence.UserAppTokenType = tokenType;
			sessionPersistence.UserAppTokenExpires = CustomDate.Now + expiresSeconds;
			sessionPersistence.UserId = userId;
			sessionPersistence.FirstName = firstName;
			sessionPersistence.LastName = lastName;
			sessionPersistence.CurrentLoginProvider = currentLoginProvider;
			sessionPersistence.LoginProviders = loginProviders;
		}

		public static void Clear(this ISessionPersistence sessionPersistence)
		{
			sessionPersistence.UserAppX = 0;
			sessionPersistence.UserAppAccessToken = null;
			sessionPersistence.UserAppTokenType = null;
			sessionPersistence.UserAppTokenExpires = 0;
			sessionPersistence.AcceptLanguage = "";
			sessionPersistence.UserId = 0;
			sessionPersistence.FirstName = null;
			sessionPersistence.LastName = null;
			sessionPersistence.CurrentLoginProvider = 0;
			sessionPersistence.CurrentProviderKey = null;
			sessionPersistence.LoginProviders = 0;
		}
	}
}
