/*
 * Bridges IMAPI2 COM connection-point events to .NET delegates. Each provider finds the connection
 * point for one event interface on the COM object given to its constructor. Adding a handler wraps
 * it in a sink helper, passes that helper to Advise and stores the returned cookie in a Hashtable
 * keyed by the delegate. COM then calls Update on the helper, which forwards the arguments
 * unchanged to the wrapped delegate. Removing a handler, Dispose or the finalizer calls Unadvise
 * with the stored cookies, and Cleanup also releases the connection point.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using System.Collections;
using System.Threading;


namespace IMAPI2.Interop
{
    #region DFileSystemImage event sink helper

    /// <summary>
    /// Exposes the COM DFileSystemImageEvents source as the .NET Update event. One instance holds
    /// one connection point, plus one sink helper for each handler added.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class DFileSystemImage_EventProvider : DFileSystemImage_Event, IDisposable
    {
        /// <summary>
        /// Set once in the constructor and used by every Advise and Unadvise; Cleanup releases it.
        /// </summary>
        private IConnectionPoint m_connectionPoint = null;
        /// <summary>
        /// Maps each added delegate to its sink helper so remove can find the cookie. Delegates
        /// with the same target and method are equal, so they map to the same key.
        /// </summary>
        private Hashtable m_aEventSinkHelpers = new Hashtable();

        /// <summary>
        /// Finds the connection point by the GUID of the DFileSystemImageEvents interface. If
        /// pointContainer is not an IConnectionPointContainer, icpc is null and the call throws
        /// NullReferenceException.
        /// </summary>
        public DFileSystemImage_EventProvider(Object pointContainer)
        {
            lock (this)
            {
                Guid IID_DFileSystemImageEvents = typeof(DFileSystemImageEvents).GUID;
                IConnectionPointContainer icpc = pointContainer as IConnectionPointContainer;
                icpc.FindConnectionPoint(ref IID_DFileSystemImageEvents, out m_connectionPoint);
            }
        }

        public event DFileSystemImage_EventHandler Update
        {
            add
            {
                lock (this)
                {
                    // For a null handler the helper constructor throws ArgumentNullException
                    // before anything is advised.
                    DFileSystemImage_SinkHelper helper = new DFileSystemImage_SinkHelper(value);
                    int dwCookie;
                    // Advise registers the helper as the event sink; the cookie it returns is the
                    // handle Unadvise needs later.
                    m_connectionPoint.Advise(helper, out dwCookie);
                    helper.Cookie = dwCookie;
                    // Hashtable.Add throws ArgumentException if an equal delegate is already a
                    // key.
                    m_aEventSinkHelpers.Add(helper.UpdateDelegate, helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // A handler that was never added gives null here, so removing it does nothing.
                    Object o = m_aEventSinkHelpers[value];
                    DFileSystemImage_SinkHelper helper = o as DFileSystemImage_SinkHelper;
                    if (helper != null)
                    {
                        m_connectionPoint.Unadvise(helper.Cookie);
                        m_aEventSinkHelpers.Remove(helper.UpdateDelegate);
                    }
                }
            }
        }

        /// <summary>
        /// Runs Cleanup when Dispose was never called.
        /// </summary>
        ~DFileSystemImage_EventProvider()
        {
            Cleanup();
        }

        public void Dispose()
        {
            Cleanup();
            // Cleanup has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        private void Cleanup()
        {
            lock (this)
            {
                try
                {
                    // Every helper still in the table is unadvised before the table is cleared and
                    // the connection point released, because Unadvise needs the live connection
                    // point.
                    foreach (DFileSystemImage_SinkHelper helper in m_aEventSinkHelpers.Values)
                    {
                        m_connectionPoint.Unadvise(helper.Cookie);
                    }

                    m_aEventSinkHelpers.Clear();
                    Marshal.ReleaseComObject(m_connectionPoint);
                }
                catch (SynchronizationLockException)
                {
                    // You were unable to acquire a lock for this object
                    // Apparently something's really, really wrong...
                    return;
                }
            }
        }
    }



    /// <summary>
    /// Sink object that COM calls through DFileSystemImageEvents; it holds one delegate and the
    /// cookie of its connection.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class DFileSystemImage_SinkHelper : DFileSystemImageEvents
    {
        /// <summary>
        /// Cookie from IConnectionPoint.Advise. The provider sets it after construction; it is 0
        /// until then.
        /// </summary>
        private int m_dwCookie;
        private DFileSystemImage_EventHandler m_UpdateDelegate = null;

        public DFileSystemImage_SinkHelper(DFileSystemImage_EventHandler eventHandler)
        {
            if (eventHandler == null)
                throw new ArgumentNullException("Delegate (callback function) cannot be null");
            this.m_dwCookie = 0;
            this.m_UpdateDelegate = eventHandler;
        }

        /// <summary>
        /// COM calls this on each progress step with the current file and the copied and total
        /// sector counts, which are passed on as they are.
        /// </summary>
        public void Update(object sender, string currentFile, int copiedSectors, int totalSectors)
        {
            m_UpdateDelegate(sender, currentFile, copiedSectors, totalSectors);
        }
        public int Cookie
        {
            get { return m_dwCookie; }
            set { m_dwCookie = value; }
        }

        public DFileSystemImage_EventHandler UpdateDelegate
        {
            get { return m_UpdateDelegate; }
            set { m_UpdateDelegate = value; }
        }

    }

    #endregion

    #region DiscFormat2Erase event sink helper

    /// <summary>
    /// Same add, remove and cleanup pattern as the DFileSystemImage provider, applied to the
    /// DDiscFormat2EraseEvents interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class DiscFormat2Erase_EventProvider : DiscFormat2Erase_Event, IDisposable
    {
        private IConnectionPoint m_connectionPoint = null;
        private Hashtable m_aEventSinkHelpers = new Hashtable();

        public DiscFormat2Erase_EventProvider(Object pointContainer)
        {
            lock (this)
            {
                Guid IID_IDiscFormat2EraseEventArgs = typeof(DDiscFormat2EraseEvents).GUID;
                IConnectionPointContainer icpc = pointContainer as IConnectionPointContainer;
                icpc.FindConnectionPoint(ref IID_IDiscFormat2EraseEventArgs, out m_connectionPoint);
            }
        }

        public event DiscFormat2Erase_EventHandler Update
        {
            add
            {
                lock (this)
                {
                    DiscFormat2Erase_SinkHelper helper = new DiscFormat2Erase_SinkHelper(value);
                    // The -1 start value is always overwritten by the out value from Advise.
                    int dwCookie = -1;
                    m_connectionPoint.Advise(helper, out dwCookie);
                    helper.Cookie = dwCookie;
                    m_aEventSinkHelpers.Add(helper.UpdateDelegate, helper);
                }
            }
            remove
            {
                lock (this)
                {
                    // Gives null for a handler that was never added, so nothing is unadvised.
                    Object o = m_aEventSinkHelpers[value];
                    DiscFormat2Erase_SinkHelper helper = o as DiscFormat2Erase_SinkHelper;
                    if (helper != null)
                    {
                        m_connectionPoint.Unadvise(helper.Cookie);
                        m_aEventSinkHelpers.Remove(helper.UpdateDelegate);
                    }
                }
            }
        }

        ~DiscFormat2Erase_EventProvider()
        {
            Cleanup();
        }

        public void Dispose()
        {
            Cleanup();
            GC.SuppressFinalize(this);
        }

        private void Cleanup()
        {
            lock (this)
            {
                try
                {
                    foreach (DiscFormat2Erase_SinkHelper helper in m_aEventSinkHelpers.Values)
                    {
                        m_connectionPoint.Unadvise(helper.Cookie);
                    }

                    m_aEventSinkHelpers.Clear();
                    Marshal.ReleaseComObject(m_connectionPoint);
                }
                catch (SynchronizationLockException)
                {
                    // You were unable to acquire a lock for this object
                    // Apparently something's really, really wrong...
                    return;
                }
            }
        }
    }


    /// <summary>
    /// Summary description for DiscFormat2EraseEvents Interop Library.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class DiscFormat2Erase_SinkHelper : DDiscFormat2EraseEvents
    {
        /// <summary>
        /// Cookie from Advise, set by the provider; 0 until then.
        /// </summary>
        private int m_dwCookie;
        private DiscFormat2Erase_EventHandler m_UpdateDelegate = null;

        public DiscFormat2Erase_SinkHelper(DiscFormat2Erase_EventHandler eventHandler)
        {
            if (eventHandler == null)
                throw new ArgumentNullException("Delegate (callback function) cannot be null");
            this.m_dwCookie = 0;
            this.m_UpdateDelegate = eventHandler;
        }

        /// <summary>
        /// Forwards the elapsed and estimated total seconds of the erase to the delegate.
        /// </summary>
        public void Update(object sender, int elapsedSeconds, int estimatedTotalSeconds)
        {
            m_UpdateDelegate(sender, elapsedSeconds, estimatedTotalSeconds);
        }
        public int Cookie
        {
            get { return m_dwCookie; }
            set { m_dwCookie = value; }
        }

        public DiscFormat2Erase_EventHandler UpdateDelegate
        {
            get { return m_UpdateDelegate; }
            set { m_UpdateDelegate = value; }
        }

    }

    #endregion

    #region DiscFormat2Data event sink helper

    /// <summary>
    /// Sink for DDiscFormat2DataEvents. COM passes sender and progress data as IDispatch objects,
    /// which are handed to the delegate without conversion.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class DiscFormat2Data_SinkHelper : DDiscFormat2DataEvents
    {
        /// <summary>
        /// Cookie of this sink's connection; 0 until something sets it.
        /// </summary>
        private int m_dwCookie;
        private DiscFormat2Data_EventsHandler m_UpdateDelegate = null;

        public DiscFormat2Data_SinkHelper(DiscFormat2Data_EventsHandler eventHandler)
        {
            if (eventHandler == null)
            {
                throw new ArgumentNullException("Delegate (callback function) cannot be null");
            }

            this.m_dwCookie = 0;
            this.m_UpdateDelegate = eventHandler;
        }

        public void Update(
            [In, MarshalAs(UnmanagedType.IDispatch)] object sender,
            [In, MarshalAs(UnmanagedType.IDispatch)] object args)
        {
            m_UpdateDelegate(sender, args);
        }

        public int Cookie
        {
            get { return m_dwCookie; }
            set { m_dwCookie = value; }
        }

        public DiscFormat2Data_EventsHandler UpdateDelegate
        {
            get { return m_UpdateDelegate; }
            set { m_UpdateDelegate = value; }
        }

    }

    #endregion
}
