using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
	/// <summary>
	/// Contract for password storage keyed by the pair of user name and service. Each call returns
	/// a bool for success.
	/// </summary>
	[Code(Developers.Peter)]
	public interface ISecurityManager : IManager
    {
        /// <summary>
        /// Delete password of username in the service.
        /// </summary>
        /// <param name="username">User name</param>
        /// <param name="service">Service</param>
        /// <returns></returns>
        bool DelPwd(string username, string service); // - delete password from store

        /// <summary>
        /// Set password of username in the service.
        /// </summary>
        /// <param name="username">User name</param>
        /// <param name="service">Service</param>
        /// <param name="password">Password</param>
        /// <returns></returns>
        bool SetPwd( string username,string service,string password); // - add password to store

        /// <summary>
        /// Get password of username in the service.
        /// </summary>
        /// <param name="username">User name</param>
        /// <param name="service">Service</param>
        /// <param name="password">Password</param>
        /// <returns></returns>
        bool GetPwd( string username,string service,out string password); // - get password from store
    }
}
