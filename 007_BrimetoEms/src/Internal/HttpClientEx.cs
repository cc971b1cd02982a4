/*
 * Downloads a URL into a file. The response stream is copied into a file that the injected
 * file-system dependency creates or truncates, and any exception from the request, the open or the
 * copy makes the method return false instead of throwing.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi.Files;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Internal
{
    [Code(Developers.Peter | Developers.Joshua)]
    internal class HttpClientEx
    {
        private readonly ICommonIOFile file_system;

        public HttpClientEx()
        {
            file_system = PlatBase.GetDenpendency<ICommonIOFile>();
        }

        public async Task<bool> DownloadFileAsync(string url, string file)
        {
            try
            {
                // The HttpClient is built for each call, and the file is opened only after the
                // response stream is obtained, so a failed request leaves the target file
                // untouched.
                using (var s = await new HttpClient().GetStreamAsync(url))
                using (var file_stream = file_system.FileOpen(file, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
                {
                    await s.CopyToAsync(file_stream);
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }
    }
}
