using System.ServiceProcess;

namespace Watchover_Service
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new WatchoverService() 
			};
            // Blocks until the service stops; this process hosts only WatchoverService.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
