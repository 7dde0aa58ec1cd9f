using Avalonia;
using System;

namespace Dorbevo
{
    //Using the classic desktop style. Other options are SingleView and Browser style desktop application life times.
    class Program
    {
        /// <summary>
        /// Windows clipboard and drag-and-drop need a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args) => BuildAvaloniaApp()
            .StartWithClassicDesktopLifetime(args);

        //Avalonia configuration, don't remove; also used by visual designer.
        public static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .WithInterFont()
            .LogToTrace();
    }
}
