using RadioApi;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xamarin.Forms;

namespace Radio.Tests
{
    /// <summary>
    /// Starts the app on the stand-in phone, its requests going to the station's API stand-in
    /// hosted here, and keeps what the phone prints.
    /// </summary>
    public abstract class PhoneTest
    {
        private static readonly string apiUrl = RadioApiServer.Start("http://127.0.0.1:0").Urls.First();
        private readonly StringWriter printed = new StringWriter();
        protected global::Phone.Phone phone;

        protected void StartPhone(string proxy = null)
        {
            HttpClient.DefaultProxy = new WebProxy(proxy ?? apiUrl);
            Console.SetOut(printed);
            phone = global::Phone.Phone.Start();
        }

        /// <summary>
        /// What the phone printed: its audio, its launcher and its alerts.
        /// </summary>
        protected string Printed => global::Phone.MainThread.Run(() => printed.ToString());

        protected string Screen => phone.Screen();

        protected T Find<T>(string name) where T : Element
        {
            return (T)phone.CurrentTab.CurrentPage.FindByName(name);
        }

        protected static int MinuteOfDay => DateTime.Now.Hour * 60 + DateTime.Now.Minute;

        /// <summary>
        /// The station's show on air now by the data file, the minute of the day it began and its
        /// length.
        /// </summary>
        protected static (string Show, int Start, int Minutes) OnAir(int station)
        {
            int start = 0;
            foreach (RadioApiServer.Show show in RadioApiServer.Read<RadioApiServer.Station[]>("stations.json")[station].Shows)
            {
                if (MinuteOfDay < start + show.Minutes)
                {
                    return (show.Description, start, show.Minutes);
                }
                start += show.Minutes;
            }
            throw new InvalidOperationException("the day's schedule ends before midnight");
        }
    }
}
