/*
 * Declares the monitor contract: events for a lost connection and for monitor state and data
 * changes, queries for monitors and their values, start and stop of the model and of polling, and
 * settings for logging, polling period and temperature units. Program sets the period, starts
 * polling, then calls Start.
 */
using System;
using System.Collections.Generic;

using PerfTuneCommon.DataClasses;

namespace PerfTuneCommon.Interfaces
{
    /// <summary>
    /// The monitors of this system and their live values.
    /// </summary>
    public interface IMonitoringModel
    {
        event Action OnLostConnection;
        event MonitorStateChangeDelegate OnMonitorStateChanged;
        event MonitorDataChangedHandler OnMonitorDataChanged;

        List<BasicMonitor> GetAvailableMonitors();
        List<MonitorData> GetMonitorData(List<string> monitorIds);
        MonitorData GetMonitorData(string monitorId);
        void Start();
        void Stop();
        void StartMonitorPolling();
        void StopMonitorPolling();
        bool IsRunning();
        bool MonitorsReady();
        void SetActiveMonitorControlIds(List<string> controlIds);
        void SetMonitorLoggingStatus(bool ifEnable);
        void UpdateMonitorPollingPeriod(int newPeriod);
        void UpdateLoggingStatus(bool isDisable);
        void UpdateTemperatureUnits(bool isFahrenheit);
    }
}
