/*
 * Collects a diagnostic snapshot for an exception and renders it as a text report. FillData is the
 * entry point: it sets the application, exception, memory and OS fields directly, stamps a new
 * identifier, then calls the overridden helpers for target site, drive, processor and network
 * data. ToLogText formats everything into fixed sections, with one block per collected network
 * adapter and the call stack last. The processor and network lookups swallow their own failures
 * and keep default or unset values.
 */
using Framework.Entities.ExceptionHandling;
using Microsoft.SqlServer.Dac;
using Microsoft.VisualBasic.Devices;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
namespace Framework.Win.Objects
{
    public class ExceptionLogItem : Framework.Entities.ExceptionHandling.BaseExceptionLogItem
    {
        public ExceptionLogItem()
            : base()
        {
        }

        /// <summary>
        /// Uses the drive holding the startup folder. When that root is not a logical drive, for
        /// example a UNC share root, the disk fields are left unset.
        /// </summary>
        protected override void FillDriveInfo()
        {
            string path = Path.GetPathRoot(Application.StartupPath);

            if (!Environment.GetLogicalDrives().Contains(path))
            {
                return;
            }

            DriveInfo drive = new DriveInfo(path);

            // Sizes are in decimal gigabytes (10^9 bytes) rounded to two places, so
            // 256,060,514,304 bytes becomes 256.06.
            ComputerTotalDisk = decimal.Round(decimal.Divide(drive.TotalSize, 1000000000), 2);
            ComputerFreeDisk = decimal.Round(decimal.Divide(drive.AvailableFreeSpace, 1000000000), 2);
        }

        protected override void FillProcessorInfo()
        {
            try
            {
                var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                if (searcher == null)
                {
                    return;
                }

                // Each processor overwrites the field, so on a machine with several sockets the
                // last one reported wins.
                foreach (ManagementBaseObject obj in searcher.Get())
                {
                    ComputerProcessor = $"{obj.Properties["Name"].Value}";
                }
            }
            catch
            {
                // Do nothing if it fails
            }
        }

        protected override NetworkInfo GetNetworkInfo(NetworkInterface adapter)
        {
            NetworkInfo result = new NetworkInfo();

            result.Name = adapter.Description;
            result.IpAddress = "0.0.0.0";
            result.Submask = "0.0.0.0";
            result.Gateway = "0.0.0.0";
            result.DNS1 = "0.0.0.0";
            result.DNS2 = "0.0.0.0";
            result.DHCP = "OFF";

            try
            {
                var properties = adapter.GetIPProperties();
                var ipv4info = properties.GetIPv4Properties();
                var unicastAddress = properties.UnicastAddresses.FirstOrDefault(t => t.IsDnsEligible);
                var gatewayAddress = properties.GatewayAddresses.FirstOrDefault();

                // Only the first two DNS servers are kept; any others are ignored.
                var dns1Address = properties.DnsAddresses.Count > 0 ? properties.DnsAddresses[0] : null;
                var dns2Address = properties.DnsAddresses.Count > 1 ? properties.DnsAddresses[1] : null;

                if (unicastAddress != null)
                {
                    result.IpAddress = unicastAddress.Address.ToString();
                    result.Submask = unicastAddress.IPv4Mask.ToString();

                    if (gatewayAddress != null)
                    {
                        result.Gateway = gatewayAddress.Address.ToString();
                    }

                    if (dns1Address != null)
                    {
                        result.DNS1 = dns1Address.ToString();
                    }

                    if (dns2Address != null)
                    {
                        result.DNS2 = dns2Address.ToString();
                    }

                    if (ipv4info != null)
                    {
                        result.DHCP = ipv4info.IsDhcpEnabled ? "ON" : "OFF";
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        protected override void FillNetworkInfo()
        {
            // Only adapters that are up and of Ethernet or Wi-Fi type are listed, so loopback,
            // tunnel and disconnected adapters are skipped.
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces().ToList().FindAll(t => t.OperationalStatus == OperationalStatus.Up && (t.NetworkInterfaceType == NetworkInterfaceType.Ethernet || t.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)))
            {
                NetworkInfo.Add(GetNetworkInfo(adapter));
            }
        }

        /// <summary>
        /// Formats as H:mm:ss:fff from the Hours component, so whole days are dropped: 1 day 2 h 3
        /// min 4 s 5 ms gives 2:03:04:005.
        /// </summary>
        protected override string TimeSpanToString(TimeSpan span)
        {
            return string.Format("{0}:{1}:{2}:{3}", span.Hours, string.Format("{0}", span.Minutes).PadLeft(2, '0'), string.Format("{0}", span.Seconds).PadLeft(2, '0'), string.Format("{0}", span.Milliseconds).PadLeft(3, '0'));
        }

        /// <summary>
        /// Uses the file system creation time of the assembly file, which can differ from when it
        /// was built, for example after the file is copied.
        /// </summary>
        public override DateTime GetBuildDate(Assembly assembly)
        {
            return File.GetCreationTime(assembly.Location);
        }

        protected override void FillTargetSiteInfo(Exception ex)
        {
            if (ex.TargetSite == null)
            {
                return;
            }

            // ReflectedType can be null, for example for module-level methods, so the class falls
            // back to an empty string.
            ExceptionClass = ex.TargetSite.ReflectedType == null ? "" : ex.TargetSite.ReflectedType.Name;
            ExceptionMethod = ex.TargetSite.Name;
        }

        /// <summary>
        /// Returns zero when the counter cannot be read, for example when performance counters are
        /// unavailable.
        /// </summary>
        protected override TimeSpan GetSystemUpTime()
        {
            try
            {
                using (var cntSystemUpTime = new PerformanceCounter("System", "System Up Time"))
                {
                    cntSystemUpTime.NextValue();     // first call always returns 0
                    return TimeSpan.FromSeconds(cntSystemUpTime.NextValue());
                }
            }
            catch (Exception)
            {
                return new TimeSpan(0, 0, 0, 0);
            }
        }

        public override void FillData(Exception ex)
        {
            ApplicationName = Application.ProductName;
            ApplicationBuildNumber = Application.ProductVersion;
            ApplicationStartDate = Process.GetCurrentProcess().StartTime;
            // Running time is measured from the process start time and formatted by
            // TimeSpanToString.
            ApplicationRunningTime = TimeSpanToString(DateTime.Now - ApplicationStartDate);
            ApplicationBuildDate = GetBuildDate(Assembly.GetEntryAssembly());

            ExceptionDate = DateTime.Now;
            ExceptionCallStack = ex.StackTrace;
            ExceptionMessage = ex.Message;

            // System.Exception declares a public InnerException, so the lookup finds it for
            // ordinary exception types. ExceptionOuterMessage then gets ex.Message, and
            // ExceptionMessage gets the inner exception's message, or an empty string when there
            // is none.
            PropertyInfo pi = ex.GetType().GetProperty("InnerException");
            if (pi != null)
            {
                ExceptionOuterMessage = ex.Message;
                ExceptionMessage = ((pi.GetValue(ex) as Exception)?.Message) ?? "";
            }

            ExceptionType = ex.GetType().Name;
            ExceptionModuleName = ex.Source;

            ComputerInfo info = new ComputerInfo();

            // Memory is in decimal megabytes rounded to whole numbers, so 8,589,934,592 bytes
            // becomes 8590.
            ComputerFreeMemory = decimal.Round(decimal.Divide(info.AvailablePhysicalMemory, 1000000), 0);
            ComputerTotalMemory = decimal.Round(decimal.Divide(info.TotalPhysicalMemory, 1000000), 0);
            // Uptime comes from Environment.TickCount, the milliseconds since the system started.
            ComputerUpTime = TimeSpanToString(TimeSpan.FromMilliseconds(Environment.TickCount));
            ComputerName = Environment.MachineName;

            OsType = info.OSFullName;
            OsBuildNumber = info.OSVersion;
            OsLanguage = info.InstalledUICulture.DisplayName;
            OsCharset = Encoding.Default.CodePage.ToString();

            // A fresh GUID on each call lets every captured report be told apart.
            ExceptionIdentifier = Guid.NewGuid();

            // These run last and fill the fields that need WMI, drive or adapter queries.
            FillTargetSiteInfo(ex);
            FillDriveInfo();
            FillProcessorInfo();
            FillNetworkInfo();
        }

        /// <summary>
        /// Builds the report in fixed sections: application, exception, computer, operating system,
        /// network, then call stack. Dates use the "R" (RFC 1123) format.
        /// </summary>
        public override string ToLogText()
        {
            string nl = Environment.NewLine;

            string l = "-------------------------------------------------------";

            string resval = $"Application {nl}{l}{nl}" +
                $"  Start Date : {ApplicationStartDate:R}{nl}" +
                $"        Name : {ApplicationName}{nl}" +
                $"     Version : {ApplicationBuildNumber}{nl}" +
                $"Version Date : {ApplicationBuildDate}{nl}" +
                $"Running Time : {ApplicationRunningTime}{nl}{nl}" +
                // Exception
                $"Exception{nl}{l}{nl}" +
                $"  Date : {ExceptionDate:R}{nl}" +
                $"Module : {ExceptionModuleName}{nl}" +
                $" Class : {ExceptionClass}{nl}" +
                $"Method : {ExceptionMethod}{nl}" +
                $"  Type : {ExceptionType}{nl}{nl}" +
                $"      Message : {ExceptionMessage}{nl}" +
                $"Outer Message : {ExceptionOuterMessage}{nl}{nl}" +
                // Computer
                $"Computer{nl}{l}{nl}" +
                $"          Name : {ComputerName}{nl}" +
                $"   Free Memory : {ComputerFreeMemory}MB / {ComputerTotalMemory}MB{nl}" +
                $"     Free Disk : {ComputerFreeDisk}GB / {ComputerTotalDisk}GB{nl}" +
                $"System Up Time : {ComputerUpTime}{nl}" +
                $"     Processor : {ComputerProcessor}{nl}{nl}" +
                // OS
                $"Operating System{nl}{l}{nl}" +
                $"    Type : {OsType}{nl}" +
                $"   Build : {OsBuildNumber}{nl}" +
                $"Language : {OsLanguage}{nl}" +
                $" Charset : {OsCharset}{nl}{nl}" +
                // Network
                $"Network{nl}{l}{nl}";

            // Adds one block per adapter collected by FillNetworkInfo. With none, the Network
            // heading is followed directly by the call stack.
            NetworkInfo.ForEach(adapter =>
            {
                resval += $"{adapter.Name}{nl}" +
                $"IP Address : {adapter.IpAddress}{nl}" +
                $"   Submask : {adapter.Submask}{nl}" +
                $"   Gateway : {adapter.Gateway}{nl}" +
                $"     DNS 1 : {adapter.DNS1}{nl}" +
                $"     DNS 2 : {adapter.DNS2}{nl}" +
                $"      DHCP : {adapter.DHCP}{nl}{nl}";
            });

            resval += $"{nl}Call Stack{nl}{l}{nl}{ExceptionCallStack}";

            return resval;
        }
    }
}
