/*
 * Keeps an in-memory cache of web API tokens issued by license servers, grouped by license-server
 * address, with each token mapped to the user name that logged in. Login and Logout open a direct
 * database connection only to read the company's license server address, then call that server's
 * client and update the cache under a lock on the outer dictionary. CheckToken answers from the
 * cache alone. UpdateTokens prunes the cache against the token lists the known servers report.
 */
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Licensing;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
	public class AuthenticationProvider : ITordeniaAuthenticationProvider
	{
		/// <summary>
		/// Outer key is the license server address, inner key is the token, value is the user name;
		/// the outer dictionary also serves as the lock object for every read and write.
		/// </summary>
		private TordeniaDictionary<string, TordeniaDictionary<string, string>> _tokensByServer = new TordeniaDictionary<string, TordeniaDictionary<string, string>>();

		public CheckTokenResult CheckToken(CheckTokenParams checkTokenParams)
		{
			lock (_tokensByServer)
			{
				// A token is valid if it appears under any server; which server issued it is not
				// checked, and no server is contacted.
				return new CheckTokenResult
				{
					IsValid = _tokensByServer.SelectMany((KeyValuePair<string, TordeniaDictionary<string, string>> tokensByServer) => tokensByServer.Value).Select((KeyValuePair<string, string> userToken) => userToken.Key).Any((string t) => t == checkTokenParams.Token)
				};
			}
		}

		public LoginResult Login(ConnectionParams connectionParams, LoginParams loginData)
		{
			return new LoginResult
			{
				Token = ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, delegate(Foundation.Data.Sbo.TordeniaDbConnection conn)
				{
					// The address comes from the company settings and may be empty; port 9997 is
					// appended below.
					string licenseServer = GetLicenseServer(conn);
					string result;
					using (TordeniaLicenseServerClient tordeniaLicenseServerClient = new TordeniaLicenseServerClient())
					{
						tordeniaLicenseServerClient.LicenseServerAddress = licenseServer + ":9997";
						tordeniaLicenseServerClient.StartForGetAllLicenses();
						// The server issues the token; the cache is only updated after this call
						// succeeds.
						result = tordeniaLicenseServerClient.Login(loginData.UserName, loginData.Password);
					}
					// The server call runs before the lock is taken, so the lock covers only the
					// dictionary update.
					lock (_tokensByServer)
					{
						if (!_tokensByServer.ContainsKey(licenseServer))
						{
							_tokensByServer[licenseServer] = new TordeniaDictionary<string, string>();
						}
						// A repeated token overwrites the stored user name.
						_tokensByServer[licenseServer][result] = loginData.UserName;
					}
					return result;
				})
			};
		}

		public void LogoutUser(ConnectionParams connectionParams, LogoutUserParams logoutUserParams)
		{
			Logout(connectionParams, logoutUserParams.LoginData);
		}

		public void LogoutToken(ConnectionParams connectionParams, LogoutTokenParams logoutTokenParams)
		{
			Logout(connectionParams, token: logoutTokenParams.Token);
		}

		/// <summary>
		/// Callers pass either credentials or a token, leaving the other null; the server returns
		/// the token that is then dropped from this server's cache entry.
		/// </summary>
		private void Logout(ConnectionParams connectionParams, LoginParams loginData = null, string token = null)
		{
			ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, delegate(Foundation.Data.Sbo.TordeniaDbConnection conn)
			{
				string licenseServer = GetLicenseServer(conn);
				string tokenToDelete;
				using (TordeniaLicenseServerClient tordeniaLicenseServerClient = new TordeniaLicenseServerClient())
				{
					tordeniaLicenseServerClient.LicenseServerAddress = licenseServer + ":9997";
					tordeniaLicenseServerClient.StartForGetAllLicenses();
					tokenToDelete = tordeniaLicenseServerClient.Logout(loginData?.UserName, loginData?.Password, token);
				}
				lock (_tokensByServer)
				{
					// If this server has no cache entry yet, nothing is removed.
					if (_tokensByServer.TryGetValue(licenseServer, out var value))
					{
						value.Remove(tokenToDelete);
					}
				}
			});
		}

		public void UpdateTokens()
		{
			var list = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> list2;
			lock (_tokensByServer)
			{
				// Keys are copied under the lock so the server calls below run without holding it.
				list2 = _tokensByServer.Keys.ToList();
			}
			// If any server call throws, the exception escapes and nothing is pruned.
			foreach (string item in list2)
			{
				using (TordeniaLicenseServerClient tordeniaLicenseServerClient = new TordeniaLicenseServerClient())
				{
					tordeniaLicenseServerClient.LicenseServerAddress = item + ":9997";
					tordeniaLicenseServerClient.StartForGetAllLicenses();
					string[] collection = tordeniaLicenseServerClient.GetWebApiTokens();
					list.AddRange(collection);
				}
			}
			lock (_tokensByServer)
			{
				// Example: server A holds t1 and t2, server B holds t3, servers report {t1, t3};
				// then list3 is {t2}, removed from every server's entry.
				var list3 = _tokensByServer.SelectMany((KeyValuePair<string, TordeniaDictionary<string, string>> tokensByServer) => tokensByServer.Value).Select((KeyValuePair<string, string> userToken) => userToken.Key).ToList().Except(list).ToList();
				foreach (KeyValuePair<string, TordeniaDictionary<string, string>> tokensByServer in _tokensByServer)
				{
					foreach (string item2 in list3)
					{
						tokensByServer.Value.Remove(item2);
					}
				}
			}
		}

		private static string GetLicenseServer(Foundation.Data.Sbo.TordeniaDbConnection conn)
		{
			// Stays empty when the company has no license server address set.
			string result = "";
			try
			{
				TordeniaOseCompanyInfo companyInfo = new TordeniaOseCompanyProvider(conn).GetCompanyInfo();
				if (!string.IsNullOrEmpty(companyInfo.SboLicenseServerAddress))
				{
					result = companyInfo.SboLicenseServerAddress;
				}
			}
			catch (Exception innerException)
			{
				// Any failure reading company info is wrapped with the inner exception kept.
				throw new Exception("Can not get license server address from company settings.", innerException);
			}
			return result;
		}
	}
}
