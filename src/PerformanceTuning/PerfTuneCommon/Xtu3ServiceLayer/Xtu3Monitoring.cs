/*
 * Adapts a client monitoring library to IMonitoringModel and adds two monitors of its own, CPU
 * utilization and memory use, which it reads from Windows performance counters. The constructor
 * copies the service's monitor descriptions into BasicMonitor objects. GetAvailableMonitors puts
 * the two local monitors in front of those, builds the list once and then always returns that same
 * list. Start launches a background thread that, each polling period, pulls values from the
 * service, updates those same BasicMonitor instances in place, samples the counters and can append
 * a CSV row for the active control IDs. Stop clears the running flag and joins the thread. The
 * logging flag, temperature units and active IDs are fields the thread reads on every tick.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;

using Microsoft.VisualBasic.Devices;

using Intel.Overclocking.SDK.Event;
using Intel.Overclocking.SDK.Monitoring;

using PerfTuneCommon;
using PerfTuneCommon.DataClasses;
using PerfTuneCommon.Interfaces;

using IronCity.Common;
using IronCity.Core.Client;
using System.Linq;

namespace Xtu3ServiceLayer
{
    public class Xtu3MonitoringModel : IMonitoringModel
    {
        /// <summary>
        /// Used as the Id strings of the two counter-based monitors. They share the lookup keys
        /// with service monitor IDs, and the local monitors come first in the list, so a service
        /// monitor with the same number is skipped with a warning in RunThread.
        /// </summary>
        public const uint CPUPerfmonMonitorId = 1008;
        /// <summary>
        /// Set only when GetAvailableMonitors first builds the list. RunThread calls
        /// GetAvailableMonitors before its loop, so this field is assigned before the thread
        /// updates it.
        /// </summary>
        private BasicMonitor CPUPerfmonMonitor;
        public const uint MemoryPerfmonMonitorId = 1009;
        private BasicMonitor MemoryPerfmonMonitor;
        /// <summary>
        /// Created with the model. "% Processor Time" is a rate counter, so its first NextValue
        /// call has no earlier sample to compare against and returns 0.
        /// </summary>
        private PerformanceCounter _cpuUtilizationPC = new PerformanceCounter("Processor Information", "% Processor Time", "_Total");
        /// <summary>
        /// Created on the polling thread by SetupPerfmonCounters. It reports available memory in
        /// megabytes.
        /// </summary>
        private PerformanceCounter memoryCounter;
        
        private Thread pollingThread;
        /// <summary>
        /// Written by Start and Stop and read by the loop once per sleep slice. After it goes false
        /// the loop ends within about one slice plus any poll in progress.
        /// </summary>
        private bool threadRunning = false;
        /// <summary>
        /// In milliseconds. The loop reads it on every slice, so a new period takes effect while
        /// the current wait is still running.
        /// </summary>
        private int pollingPeriod;
        private bool isDisableLogging = false;
        private bool useFahrenheit = false;
        /// <summary>
        /// Null until the first GetAvailableMonitors call. After that the same list, holding the
        /// same monitor instances, is returned on every call.
        /// </summary>
        private List<BasicMonitor> monitors = null;
        /// <summary>
        /// Total physical memory in whole megabytes, filled in lazily by GetMemoryMonitor, where
        /// zero means not yet computed. The polling thread also uses it to turn the
        /// available-memory counter into a used-memory value.
        /// </summary>
        private decimal availableSystemMemory = decimal.Zero;
        /// <summary>
        /// Filled once in the constructor. MonitorsReady also iterates it.
        /// </summary>
        private List<BasicMonitor> serviceMonitors = new List<BasicMonitor>();

        /// <summary>
        /// Once the thread sets either flag to false it stays false for the life of this model,
        /// because Start does not reset it. A failed counter setup or any sampling exception clears
        /// it.
        /// </summary>
        private bool reportCpu = true;
        private bool reportMemory = true;

        /// <summary>
        /// Read by the polling thread on every tick to decide whether to write a CSV row or to
        /// close the file.
        /// </summary>
        private bool isMonitorLoggingEnabled = false;
        private List<uint> activeControlIds = null;     // This is a list of control IDs corresponding to the Monitors on the main Monitor panel

        private IMonitoringLibrary connection;
        private IEventBroadcastLibrary eventLibrary;

        private const int defaultPollingPeriod = 1000;
        /// <summary>
        /// Also the length of each sleep slice in RunThread, which caps how long Stop waits for the
        /// thread to notice the flag.
        /// </summary>
        private const int minimumPollingPeriod = 100;

        /// <summary>
        /// These IDs mark the temperature monitors whose logged values are converted when
        /// useFahrenheit is set. The conversion affects only the CSV output, not the monitor
        /// values.
        /// </summary>
        private static readonly uint CpuPackageTemperatureMonitor = 2701131777;
        private static readonly uint[] CpuCoreTemperatureMonitors = IronCity.Common.MonitorIdHelper.CoreTemperature.ToArray();

        public event Action OnLostConnection;
        public event PerfTuneCommon.Interfaces.MonitorStateChangeDelegate OnMonitorStateChanged;
        public event MonitorDataChangedHandler OnMonitorDataChanged;

        /// <summary>
        /// Initialize the monitoring model.
        /// </summary>
        public Xtu3MonitoringModel(bool directConnect)
        {
            // Both the monitoring interface and the event broadcast interface come from the client
            // library registered in the container.
            connection = PerfTuneCommon.IoC.Resolve<IClientLibrary>().Monitoring;
            eventLibrary = PerfTuneCommon.IoC.Resolve<IClientLibrary>().EventBroadcastLibrary;

            // Service state changes are relayed through EventLibraryOnMonitorStateChanged to this
            // model's OnMonitorStateChanged subscribers.
            eventLibrary.OnMonitorStateChanged += EventLibraryOnMonitorStateChanged;

            pollingPeriod = defaultPollingPeriod;

            // The monitor set is read only here, so this model works with the snapshot the service
            // reports at construction time.
            List<ClientMonitor> availableClientMonitors = connection.GetAvailableMonitors();
            foreach (ClientMonitor clientMonitor in availableClientMonitors)
            {
                // The numeric ID is stored as a string. RunThread and MonitorsReady parse it back
                // to uint.
                BasicMonitor serviceMonitor = new BasicMonitor()
                {
                    Id = clientMonitor.Id.ToString(),
                    DisplayName = clientMonitor.Name,
                    Units = clientMonitor.Units
                };
                serviceMonitor.Minimum = clientMonitor.Minimum;
                serviceMonitor.Maximum = clientMonitor.Maximum;
                // When the service supplies no format string, BasicMonitor keeps its own default.
                if (!string.IsNullOrEmpty(clientMonitor.FormatString))
                {
                    serviceMonitor.FormatString = clientMonitor.FormatString;
                }
                serviceMonitors.Add(serviceMonitor);
            }
        }

        /// <summary>
        /// Returns all of the available monitors, the name and unit.
        /// </summary>
        /// <returns>The monitors.</returns>
        public List<BasicMonitor> GetAvailableMonitors()
        {
            try
            {
                // The lock makes concurrent first calls from the UI thread and the polling thread
                // build the list only once.
                lock (this)
                {
                    if (monitors == null)
                    {
                        monitors = new List<BasicMonitor>();

                        // GetCPUMonitor returns a new object on each call. What matters is that
                        // the instance added to the list and the one stored in CPUPerfmonMonitor
                        // are the same, so the thread's UpdateValue calls reach the consumers
                        // holding the list.
                        if (GetCPUMonitor() != null)
                        {
                            BasicMonitor monitorToAdd = GetCPUMonitor();
                            monitors.Add(monitorToAdd);
                            CPUPerfmonMonitor = monitorToAdd;
                        }

                        if (GetMemoryMonitor() != null)
                        {
                            BasicMonitor monitorToAdd = GetMemoryMonitor();
                            monitors.Add(monitorToAdd);
                            MemoryPerfmonMonitor = monitorToAdd;
                        }

                        // The final order is CPU, memory, then the service monitors in the order
                        // the service reported them.
                        foreach (var serviceMonitor in serviceMonitors)
                        {
                            monitors.Add(serviceMonitor);
                        }
                    }

                    return monitors;
                }

            }
            catch (Exception ex)
            {
                // Logs the exception and rethrows it, so callers still see the failure.
                Logging.LogError($"{ex}Exception occurred getting available monitors");
                throw;
            }
        }

        /// <summary>
        /// Requests monitoring data for a list of monitors.
        /// </summary>
        public List<MonitorData> GetMonitorData(List<string> monitorIds)
        {
            List<MonitorData> dataSet = new List<MonitorData>();

            return dataSet;
        }

        /// <summary>
        /// Get current monitoring data for a monitor.  Not really used
        /// since we poll all values
        /// </summary>
        public MonitorData GetMonitorData(string monitorId)
        {
            MonitorData returnValue = new MonitorData();
            try
            {
                // The throw only sends control into the catch block. A model whose Start was never
                // called raises OnLostConnection, and in either case the method returns an empty
                // MonitorData.
                if (pollingThread == null)
                {
                    throw new Exception();
                }
            }
            catch
            {
                if (OnLostConnection != null)
                {
                    OnLostConnection();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Starts the connection to the service.
        /// </summary>
        public void Start()
        {

            lock (this)
            {
                // A second Start while the thread is alive does nothing. After the thread has
                // exited, whether through Stop or a lost connection, Start creates a fresh thread.
                if (pollingThread != null && pollingThread.IsAlive)
                {
                    return;
                }
                
                // Set before the thread starts so that the loop's first check of the flag sees
                // true.
                threadRunning = true;

                pollingThread = new Thread(RunThread);

                pollingThread.Start();
            }
        }

        /// <summary>
        /// Stops the connection to the service.
        /// </summary>
        public void Stop()
        {
            // Returns at once if Start was never called or the loop has already been told to stop.
            if (!threadRunning || (pollingThread == null))
            {
                return;
            }
            else
            {
                threadRunning = false;
                // Blocks until the loop finishes its current slice or poll and has closed the log
                // file.
                pollingThread.Join();

                // After the thread has ended, subscribers get one notification carrying an empty
                // MonitorDataEventArgs.
                if (OnMonitorDataChanged != null)
                    OnMonitorDataChanged(this, new MonitorDataEventArgs());
            }
        }

        /// <summary>
        /// Starts polling in the service itself, separately from the local thread. RunThread
        /// samples the performance counters only while connection.IsRunning() reports true.
        /// </summary>
        public void StartMonitorPolling()
        {
            connection.Start();
        }

        public void StopMonitorPolling()
        {
            connection.Stop();
        }

        /// <summary>
        /// Get whether thread is currently running.
        /// </summary>
        public bool IsRunning()
        {
            // Reports the service's polling state, not whether the local thread is alive.
            return connection.IsRunning();
        }


        /// <summary>
        /// Prepares both the cpu and memory perfmon counters
        /// </summary>
        private bool SetupPerfmonCounters()
        {
            

          
                // Only the memory counter is built here; the CPU counter is a field initializer.
                // On failure the method tries to restore the counter configuration and retries
                // once. A false result makes RunThread disable both the CPU and the memory
                // monitors.
                try
                {
                    memoryCounter = new PerformanceCounter("Memory", "Available MBytes");
                }
                catch (Exception ex)
                {
                    Logging.LogError($"{ex}Exception initialization cpu counter");

                    try
                    {
                        AttemptRestorePerfmon();

                        memoryCounter = new PerformanceCounter("Memory", "Available MBytes");
                    }
                    catch (Exception ex2)
                    {
                        Logging.LogError($"{ex2}Attempt to re-iniitalize perfcounter monitor failed");
                        return false;
                    }


                }
                return true;
        }


        /// <summary>
        /// Runs the system tool lodctr with /r, which rebuilds the performance counter settings. It
        /// waits up to 5 seconds and then continues whether or not the tool has finished. Any error
        /// is logged and swallowed, so the caller's retry still happens.
        /// </summary>
        private void AttemptRestorePerfmon()
        {
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.FileName = "lodctr";
                    p.StartInfo.Arguments = "/r";
                    p.Start();
                    p.WaitForExit(5000);
                }
            }
            catch (Exception ex)
            {

                Logging.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Create the CPU monitor reported by the perfmon counter.  The CPU will report
        /// at the polling rate of the other monitors, so don't use the Monitor Polling
        /// period to specify the polling rate.
        /// </summary>
        private BasicMonitor GetCPUMonitor()
        {
            // Builds a new object on each call. Warning and danger thresholds both sit at the ends
            // of the 0–100 range.
            BasicMonitor cpuMonitor = new BasicMonitor();
            cpuMonitor.Id = CPUPerfmonMonitorId.ToString();
            cpuMonitor.LowDangerThreshold = decimal.Zero;
            cpuMonitor.LowWarningThreshold = decimal.Zero;
            cpuMonitor.HighDangerThreshold = 100;
            cpuMonitor.HighWarningThreshold = 100;
            cpuMonitor.DisplayName = "CPU Utilization";
            cpuMonitor.Units = "%";
            cpuMonitor.Minimum = decimal.Zero;
            cpuMonitor.Maximum = 100;
            cpuMonitor.FormatString = "0";

            return cpuMonitor;
        }

        /// <summary>
        /// Create the memory monitor reported by the perfmon counter.  The memory monitor will report
        /// at the polling rate of the other monitors, so don't use the Monitor Polling
        /// period to specify the polling rate.
        /// </summary>
        private BasicMonitor GetMemoryMonitor()
        {
            BasicMonitor memoryMonitor = new BasicMonitor();
            memoryMonitor.Id = MemoryPerfmonMonitorId.ToString();
            memoryMonitor.LowDangerThreshold = decimal.Zero;
            memoryMonitor.LowWarningThreshold = decimal.Zero;

            memoryMonitor.DisplayName = "Memory Utilization";
            memoryMonitor.Units = " MB";
            memoryMonitor.Minimum = decimal.Zero;
            memoryMonitor.FormatString = "0";

            if(availableSystemMemory.Equals(decimal.Zero))
            {
                ComputerInfo computerInfo = new ComputerInfo();
                // TotalPhysicalMemory is in bytes, and two integer divisions truncate it to whole
                // megabytes: 17,179,869,184 bytes becomes 16384. That total is then used as the
                // maximum and both high thresholds.
                availableSystemMemory = computerInfo.TotalPhysicalMemory / 1024 / 1024;
            }

            memoryMonitor.HighDangerThreshold = availableSystemMemory;
            memoryMonitor.HighWarningThreshold = availableSystemMemory;
            memoryMonitor.Maximum = availableSystemMemory;

            return memoryMonitor;
        }

        private void EventLibraryOnMonitorStateChanged(bool status)
        {
            if (OnMonitorStateChanged != null)
            {
                OnMonitorStateChanged(status);
            }

        }

        /// <summary>
        /// Asks whether the monitors are ready for data to be sent.  This is a method that should be phased out as
        /// it only checks if the active controls are started.
        /// </summary>
        public bool MonitorsReady()
        {
            // Only the service monitors are checked; the two counter monitors always count as
            // ready. With no service monitors the method returns true.
            foreach (var serviceMonitor in serviceMonitors)
            {
                uint id = Convert.ToUInt32(serviceMonitor.Id);

                if (connection.MonitorIsReady(id) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the whole list. IDs that do not parse as uint are dropped, so
        /// ["1008","abc","1009"] becomes [1008,1009]. Duplicates are kept. The thread reads the new
        /// list on its next logged tick, but a header that is already written is not rewritten.
        /// </summary>
        public void SetActiveMonitorControlIds(List<string> controlIds)
        {
            activeControlIds = new List<uint>();
            foreach (string id in controlIds)
            {
                uint numId;
                if (uint.TryParse(id, out numId))
                {
                    activeControlIds.Add(numId);
                }
            }
        }

        /// <summary>
        /// Signals to the monitoring service that we should be logging monitors to a file.
        /// </summary>
        /// <param name="ifEnable">Whether to log monitors.</param>
        public void SetMonitorLoggingStatus(bool ifEnable)
        {
            // Turning logging off closes the file on the thread's next tick. Turning it on again
            // starts a new file with a new timestamped name.
            isMonitorLoggingEnabled = ifEnable;
        }

        /// <summary>
        /// Updates the polling Period of the monitoring service.
        /// </summary>
        /// <param name="newPeriod">The new polling period in milliseconds.</param>
        public void UpdateMonitorPollingPeriod(int newPeriod)
        {
            // The period is passed to the service and also drives the local loop's wait.
            pollingPeriod = newPeriod;
            connection.UpdatePollingPeriod(newPeriod);
        }

        /// <summary>
        /// Updates the disk logging status of the XTU service.
        /// </summary>
        /// <param name="isDisable">Indicates whether to disable the logging.</param>
        public void UpdateLoggingStatus(bool isDisable)
        {
            isDisableLogging = isDisable;
            connection.UpdateLoggingStatus(isDisable);
        }

        /// <summary>
        /// Updates the temperature units format.
        /// </summary>
        /// <param name="isFahrenheit">Indicates whether to use Fahrenheit temperature units.</param>
        public void UpdateTemperatureUnits(bool isFahrenheit)
        {
            // Only changes the values written to the CSV log.
            useFahrenheit = isFahrenheit;
        }

        // Creates and returns a .csv file to write monitor data into
        private StreamWriter CreateMonitorLogFile()
        {
            StreamWriter fileWriter = null;

            try
            {
                // The name carries the local time down to milliseconds, so each file created by
                // logging gets its own name.
                string filename = Path.Combine(FileSystemCommon.XtuMonitorLogsDirectory, "MonitorLog" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ".csv");
                fileWriter = File.CreateText(filename);
                if (fileWriter != null)
                {
                    File.SetAccessControl(filename, new FileSecurity(filename, AccessControlSections.Audit));
                }
            }
            catch
            {
                // On any failure the method returns null. RunThread leaves its writer null and
                // tries again on the next tick where logging is on.
                if (fileWriter != null)
                {
                    fileWriter.Dispose();
                    fileWriter = null;
                }
                Logging.LogError("Failed to Create Monitor Log File");
            }
            return fileWriter;
        }

        // Write starting information to the log file
        private void InitializeLogFile(StreamWriter fileWriter, Dictionary<uint, BasicMonitor> monitorLookup)
        {
            fileWriter.Write("TimeStamp,");

            BasicMonitor tempMon = null;
            string infoToWrite;
            // Writes the display names in the order of activeControlIds and skips IDs missing from
            // the lookup. No comma follows the name whose ID equals the list's last element, which
            // matches the layout RunThread uses for data rows.
            foreach (uint controlId in activeControlIds)
            {
                if (monitorLookup.ContainsKey(controlId))
                {
                    tempMon = monitorLookup[controlId];
                    if (!controlId.Equals(activeControlIds[activeControlIds.Count -1]))
                    {
                        infoToWrite = tempMon.DisplayName + ",";
                    }
                    else
                    {
                        infoToWrite = tempMon.DisplayName;
                    }
                    fileWriter.Write(infoToWrite);
                }
            }

            fileWriter.Write(Environment.NewLine);
        }

        // Closes the csv file during thread traversal
        private void CloseMonitorLogFile(StreamWriter writerToClose)
        {
            try
            {
                // Close flushes the buffered rows. A failure is logged and otherwise ignored.
                writerToClose.Close();
            }
            catch
            {
                Logging.LogError("Failed to Close Monitor Log File ");
            }
        }

        /// <summary>
        /// The thread that is controlling polling the service
        /// </summary>
        private void RunThread()
        {
            // The counters are set up on this thread before any polling starts.
            if (!SetupPerfmonCounters())
            {
                reportCpu = false;
                reportMemory = false;
            }

            // Keyed by numeric ID. The first monitor with a given ID wins, and monitors whose IDs
            // are not numeric are left out.
            var monitorLookup = new Dictionary<uint, BasicMonitor>();
            foreach (BasicMonitor monitor in GetAvailableMonitors())
            {
                uint id = 0;
                if (uint.TryParse(monitor.Id, out id))
                {
                    if (monitorLookup.ContainsKey(id))
                    {
                        Logging.LogWarning($"There are multiple monitors with the id {monitor.Id} from the GetAvailableMonitors call");
                    }
                    else
                    {
                        monitorLookup.Add(id, monitor);
                    }
                }
            }

            int currentlyWaited = 0;

            StreamWriter fileWriter = null;
            while (threadRunning)
            {
                //short interval so we can cancel in response to user click
                int sleepInterval = minimumPollingPeriod;

                // Waits in slices of at most minimumPollingPeriod. For a 250 ms period the slices
                // are 100, 100 and then 50, and the poll runs when the total reaches 250.
                if ((pollingPeriod - currentlyWaited) < minimumPollingPeriod)
                {
                    sleepInterval = pollingPeriod - currentlyWaited;
                }


                // When the period is already used up, for example by a poll slower than the
                // period, the loop skips sleeping and polls at once.
                if (sleepInterval > 0)
                {
                    Thread.Sleep(sleepInterval);
                    currentlyWaited += sleepInterval;
                }

                //accumulated enough threadSleeptime...
                if (currentlyWaited >= pollingPeriod)
                {
                    DateTime start = DateTime.Now;

                    //  query the service
                    try
                    {
                        // Monitors missing from the returned dictionary keep their previous value.
                        var values = connection.GetValues();
                        foreach (var item in monitorLookup)
                        {
                            decimal value = 0;
                            if (values.TryGetValue(item.Key, out value))
                            {
                                item.Value.UpdateValue(value);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //  exception handling for monitoring:
                        //  if we cannot talk to the service, send signal to the calling layer
                        Logging.LogError($"{ex}Exception polling monitors, determine if we can still talk to service");

                        // Polling stops only when someone is subscribed to OnLostConnection;
                        // otherwise the error is logged and the next tick tries again. The break
                        // leaves the loop, and the cleanup after it still closes the log file.
                        if (OnLostConnection != null)
                        {
                            threadRunning = false;
                            OnLostConnection();
                            break;
                        }
                    }


                  
                    try
                    {
                        // Sampled only while the service reports it is running. Any exception
                        // disables CPU reporting for the rest of this model's life.
                        if (reportCpu && connection.IsRunning())
                        {
                            //  query to get the perfmon value, which we send to the callback
                            var cpuUsage = (decimal)_cpuUtilizationPC.NextValue();
                            CPUPerfmonMonitor.UpdateValue(cpuUsage);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogError(ex.ToString());
                        reportCpu = false;
                    }


                    try
                    {
                        if (reportMemory && connection.IsRunning())
                        {
                            // Turns the available-memory counter into memory in use: 16384 MB
                            // total minus 6000 MB available gives 10384.
                            double memoryAvailable = (double)availableSystemMemory - memoryCounter.NextValue();
                            MemoryPerfmonMonitor.UpdateValue((decimal)memoryAvailable);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogError(ex.ToString());
                        reportMemory = false;
                    }

                    
                    //Record monitor Logging
                    if (isMonitorLoggingEnabled)
                    {
                        // The file is opened lazily on the first tick where logging is on and both
                        // the lookup and the active IDs are non-empty.
                        if (monitorLookup.Count != 0 && activeControlIds != null && activeControlIds.Count != 0)
                        {
                            if (fileWriter == null)
                            {
                                fileWriter = CreateMonitorLogFile();

                                if (fileWriter != null)
                                {
                                    // Create File and Add Headers
                                    InitializeLogFile(fileWriter, monitorLookup);
                                }
                                else
                                {
                                    Logging.LogError("Monitor log file writer could not be created.");
                                }
                            }

                            if (fileWriter != null)
                            {
                                BasicMonitor tempMon = null;

                                fileWriter.Write(DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ",");

                                foreach (uint controlId in activeControlIds)
                                {
                                    if (monitorLookup.ContainsKey(controlId))
                                    {
                                        tempMon = monitorLookup[controlId];

                                        decimal monitorValue;
                                        // A temperature ID converts Celsius to Fahrenheit for the
                                        // log: 50 becomes 9/5 × 50 + 32 = 122.
                                        if (useFahrenheit && (CpuCoreTemperatureMonitors.Contains(controlId) || controlId == CpuPackageTemperatureMonitor))
                                        {
                                            monitorValue = 9.0M / 5.0M * tempMon.Value + 32; // Convert C to F
                                        }
                                        else
                                        {
                                            monitorValue = tempMon.Value;
                                        }

                                        // Writes up to four decimals and drops trailing zeros, so
                                        // 12.50 is written as "12.5".
                                        string infoToWrite = monitorValue.ToString("0.####");

                                        if (!controlId.Equals(activeControlIds[activeControlIds.Count - 1]))
                                        {
                                            infoToWrite += ",";
                                        }

                                        fileWriter.Write(infoToWrite);
                                    }
                                }

                                fileWriter.Write(Environment.NewLine);
                            }
                        }
                    }
                    else
                    {
                        // If logging has been turned off, make sure to close and clean up log file
                        if (fileWriter != null)
                        {
                            // Closing here means a later re-enable of logging starts a new file.
                            CloseMonitorLogFile(fileWriter);
                        }
                        fileWriter = null;

                    }

                    // The next wait counts from the start of this poll. A 30 ms poll with a 1000
                    // ms period leaves 970 ms to wait. A poll longer than the period makes the
                    // next iteration poll without sleeping.
                    currentlyWaited = (int)(DateTime.Now - start).TotalMilliseconds;

                }     
            }
            // Cleared so that a later Start does not resume logging unless it is enabled again.
            isMonitorLoggingEnabled = false;

            // If logging has been turned off, make sure to close and clean up log file
            if (fileWriter != null)
            {
                CloseMonitorLogFile(fileWriter);
            }
            fileWriter = null;
        }
    }
}
