using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using TELRANOR.Core.Helper;
using TELRANOR.Core.Model.Task;

namespace TELRANOR.Core.Model
{
    /// <summary>
    /// App language of a student. The ids match TELRANOR.Core.Enum.Lists.Language.
    /// </summary>
    public class Language
    {
        public string SecurityKey { get; set; }
        public long LanguageId { get; set; }
        public string LanguageName { get; set; }
        public Student Student { get; set; }
        public StudentTask Task { get; set; }

        /// <summary>
        /// Fixed list of the app languages in the order of Lists.Language: Marathi (1), English (2).
        /// </summary>
        public static List<Language> GetAppLanguage()
        {
            List<Language> lstLanguage = new List<Language>();
            lstLanguage.Add(new Language { LanguageId = (long)Enum.Lists.Language.Marathi, LanguageName = "Marathi" });
            lstLanguage.Add(new Language { LanguageId = (long)Enum.Lists.Language.English, LanguageName = "English" });
            return lstLanguage;
        }

        /// <summary>
        /// PUT of the whole language with its student and task; true only when the reply parses as
        /// the boolean true.
        /// </summary>
        public async Task<bool> UpdateAppLanguage(Language language)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    string json = JsonSerializer.Serialize(language);
                    var stringContent = new StringContent(json, Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PutAsync(Setting.apiURI + "Candidate/UpdateAppLanguage", stringContent);
                    if (Convert.ToBoolean(await response.Content.ReadAsStringAsync()))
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
