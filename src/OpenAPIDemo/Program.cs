/*
 * Builds the report window from appSettings, handing the server URL, key and secret both to an
 * OpenAPI client and to the window itself.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace Lanmeria.TP.OpenAPI.Demo
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            string serverUrl = settings["ServerUrl"];
            string appKey = settings["AppKey"];
            string appSecret = settings["AppSecret"];
            Application.EnableVisualStyles();
            // bool.Parse throws unless FromOrgId reads true or false.
            Application.Run(new ReportInfo(new OpenAPI(serverUrl, appKey, appSecret), serverUrl, appKey, appSecret,
                settings["OrgId"], settings["Token"], bool.Parse(settings["FromOrgId"]), settings["PrivateKeyPath"]));
        }
    }
}
