/*
 * Creates one shared instance that builds, owns and exposes the application's settings, network
 * adapter, CGI helpers, job starter, device actions, discovery process and device library. The
 * constructor loads settings before building anything else, passes itself to the components that
 * take it so they can reach one another through the read-only properties, and loads the library
 * last.
 */
using System;

namespace MobileMonitor
{
  public class ServiceMgr : IDisposable
  {
    #region Private Data Members

    /// <summary>
    /// Set on the first read of Instance and reused afterwards; Dispose does not clear it.
    /// </summary>
    static ServiceMgr instance;

    private Data.DeviceList myDiscoveredDevices;
    private Process.DiscoverDevices myDiscoverDevices;
    private Settings.ApplicationSettings myConfiguration;
    private Process.DeviceActions myDeviceActions;
    private Network.Adapter myAdapter;
    private Network.ParamCGI myParamCGI;
    private Network.PtzCGI myPtzCGI;
    private Network.IoCGI myIoCGI;
    private Process.JobStarter myJobStarter;

    #endregion

    #region Public Members (Read Only Interfaces)

    internal Network.IoCGI IoCGI { get { return myIoCGI; } }
    internal Process.JobStarter JobStarter { get { return myJobStarter; } }
    internal Network.PtzCGI PtzCGI { get { return myPtzCGI; } }
    internal Network.ParamCGI ParamCGI { get { return myParamCGI; } }
    internal Network.Adapter Adapter { get { return myAdapter; } }
    internal Process.DeviceActions DeviceActions { get { return myDeviceActions; } }
    internal Data.DeviceList DiscoveredDevices { get { return myDiscoveredDevices; } }
    internal Process.DiscoverDevices DiscoverDevices { get { return myDiscoverDevices; } }
    internal Settings.ApplicationSettings ApplicationSettings { get { return myConfiguration; } }
    /// <summary>
    /// Assigned only by the constructor, as its final step.
    /// </summary>
    internal Data.DeviceDatabase Library { get; private set; }

    #endregion

    public static ServiceMgr Instance
    {
      get
      {
        // The first read runs the private constructor, which loads settings and the library before
        // returning.
        if (instance == null)
        {
          instance = new ServiceMgr();
        }

        return instance;
      }
    }

    #region Constructor

    private ServiceMgr()
    {
      /* Load anything that might be depended upon first */
      myConfiguration = new Settings.ApplicationSettings();
      myConfiguration.LoadSettings();

      /* Create all the application elements */
      myAdapter = new Network.Adapter();
      myDiscoveredDevices = new Data.DeviceList();
      // Each component receives this while construction is still running, so the fields assigned
      // after it, and Library, are still null at that point.
      myParamCGI = new Network.ParamCGI(this);
      myPtzCGI = new Network.PtzCGI(this);
      myIoCGI = new Network.IoCGI(this);
      myJobStarter = new Process.JobStarter(this);
      myDeviceActions = new Process.DeviceActions(this);
      myDiscoverDevices = new Process.DiscoverDevices(this);

      /* Load the library database */
      Library = Data.DeviceDatabase.Load();
    }
    #endregion

    #region Dispose Support
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // When disposing is false, nothing is released. Setting each field to null after disposing
      // it turns repeated calls into no-ops.
      if (disposing)
      {
        /* Dispose of all managed resources */
        if (myDiscoverDevices != null)
        {
          myDiscoverDevices.Dispose();
          myDiscoverDevices = null;
        }
        if (myAdapter != null)
        {
          myAdapter.Dispose();
          myAdapter = null;
        }
      }
    }
    #endregion

  }
}
