// The start: plays the phone from a terminal. It boots the phone with the app, opens the app's
// launcher screen, prints the screen and takes typed commands (see "help").
using System;
using System.IO;
using AndroidHost;

static class Program
{
    static int Main(string[] args)
    {
        var data = args.Length == 2 && args[0] == "--data" ? args[1] : Path.Combine(Environment.CurrentDirectory, "data", "phone");
        var phone = Phone.Boot(typeof(Savvy.Android.SavvyApp).Assembly, AppContext.BaseDirectory, data);
        phone.Noted += note => Console.WriteLine("  " + note);
        phone.Launch();
        phone.WaitIdle(500);
        Console.WriteLine(Phone.Help);
        Console.Write(phone.Screen());
        while (true)
        {
            Console.Write("> ");
            var line = Console.ReadLine();
            if (line == null) break;
            try
            {
                if (line.Trim() == "help") { Console.WriteLine(Phone.Help); continue; }
                if (!phone.Do(line)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
            Console.Write(phone.Screen());
        }
        return 0;
    }
}
