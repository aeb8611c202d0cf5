/*
 * Triggers server-side notifications with GET requests and reports the server's boolean reply.
 * SendMsgToAll escapes title and body with Uri.EscapeDataString and turns null into an empty
 * value. SendBirthDayMsg appends the date text as given, and both go through GetDataAsync.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;

namespace TELRANOR.Core.Model
{
    public class UserNotification
    {
        public async Task<bool> SendMsgToAll(string title, string body)
        {
            return await GetDataAsync(Setting.apiURI + "Notification/SendMsgToAll?title=" + Uri.EscapeDataString(title ?? "") + "&body=" + Uri.EscapeDataString(body ?? ""));
        }

        public async Task<bool> SendBirthDayMsg(string date)
        {
          
            return await GetDataAsync(Setting.apiURI + "Notification/SendBirthDayMsg?birthDay=" + date);
          
           

        }


        private async Task<bool> GetDataAsync(string uri)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    string s = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();

                    // Convert.ToBoolean accepts only true or false text in any case. Any other
                    // body, including an empty one, throws, is logged and yields false.
                    if (Convert.ToBoolean(s))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                catch (Exception ex)
                {
                    ExceptionLog.SaveErrorLog((ex.InnerException ?? ex).ToString());
                    return false;
                }
            }
        }
    }
}
