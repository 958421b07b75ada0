// Stand-in for the station's web API on 127.0.0.1. It serves the app's paths from the JSON data
// files in data/, computing what the clock decides. The app's absolute addresses reach it as a
// proxy: Kestrel answers the absolute-form requests that a proxy gets.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace RadioApi
{
    public static class RadioApiServer
    {
        public record Show(string Description, int Minutes);

        public record Station(string StationName, List<Show> Shows);

        public record RadioShowInfo(string StationName, string Description, int Playfrom, int Duration);

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080").WaitForShutdown();
        }

        /// <summary>
        /// Starts the server on url (port 0 takes a free port); its Urls tell where it listens.
        /// </summary>
        public static WebApplication Start(string url)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
            WebApplication app = builder.Build();
            app.Urls.Add(url);
            app.MapGet("/api/RadioShowsInfo", () =>
            {
                DateTime now = DateTime.Now;
                return Read<List<Station>>("stations.json").Select(station => OnAirFirst(station, now.Hour * 60 + now.Minute));
            });
            app.MapGet("/api/MovieQuizInfo", () => Results.Text(File.ReadAllText(DataFile("moviequiz.json")), "application/json"));
            app.MapGet("/api/ProgramInfo", () => Results.Text(File.ReadAllText(DataFile("programs.json")), "application/json"));
            app.MapGet("/api/MovieQuizPrizeCode", () => Results.Text(File.ReadAllText(DataFile("moviequizprizecode.txt")).Trim()));
            app.Start();
            return app;
        }

        /// <summary>
        /// The station's day from the show on air at minuteOfDay, with the minutes already played
        /// of it, followed by the shows after it; the day's schedule repeats from midnight.
        /// </summary>
        public static List<RadioShowInfo> OnAirFirst(Station station, int minuteOfDay)
        {
            int minute = minuteOfDay % station.Shows.Sum(show => show.Minutes);
            int onAir = 0;
            int start = 0;
            while (start + station.Shows[onAir].Minutes <= minute)
            {
                start += station.Shows[onAir].Minutes;
                onAir++;
            }
            return station.Shows.Skip(onAir).Concat(station.Shows.Take(onAir))
                .Select((show, i) => new RadioShowInfo(station.StationName, show.Description, i == 0 ? minute - start : 0, show.Minutes))
                .ToList();
        }

        public static T Read<T>(string dataFile)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(DataFile(dataFile)), new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }

        private static string DataFile(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "data", name);
        }
    }
}
