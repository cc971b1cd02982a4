using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using App.Droid.Methods;

namespace App.Droid.Utils
{
    /// <summary>
    /// The update check of the About screen. The update server (Domain) is named by the
    /// APP_UPDATE_HOST setting; there is none by default, and then no request is made and the
    /// check reports an error. The server offers the app at Domain/app/NAME.apk and the version
    /// code of that build at Domain/app/NAME.version.
    /// </summary>
    public class Upgrade
    {
        private readonly Context context;
        private readonly int versionCode;

        public Upgrade(Context context, int versionCode)
        {
            this.context = context;
            this.versionCode = versionCode;
            Domain = Environment.GetEnvironmentVariable("APP_UPDATE_HOST")?.TrimEnd('/');
        }

        public string Domain { get; }

        /// <summary>
        /// result: 0 a newer version is offered, -1 the server's version is not a number, -2 no
        /// network, -3 the check failed (or no update server is set), -4 no newer version.
        /// </summary>
        public Task<UpgradeResult> CheckNewVersion()
        {
            if (!AtomValidateMethods.IsNetworkConnected(context))
                return Task.FromResult(new UpgradeResult { result = -2 });
            if (string.IsNullOrEmpty(Domain))
                return Task.FromResult(new UpgradeResult { result = -3 });
            return Task.Run(async () =>
            {
                try
                {
                    using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                    {
                        var text = await client.GetStringAsync(Domain + "/app/" + AppName.SurveyMobile + ".version");
                        if (!int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int latest))
                            return new UpgradeResult { result = -1 };
                        return new UpgradeResult { result = latest > versionCode ? 0 : -4, versionCode = latest };
                    }
                }
                catch (Exception)
                {
                    return new UpgradeResult { result = -3 };
                }
            });
        }
    }

    public class UpgradeResult
    {
        public int result;
        public int versionCode;
    }
}
