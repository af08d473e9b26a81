/*
 * Connects a COM connection point to a .NET FireStop event. Each handler added gets its own sink
 * helper, which is advised on the connection point, and the cookie returned is kept so that the
 * handler can be unadvised later. The connection point is looked up from the container on the
 * first add and released when the last helper is removed. After that, the next add looks it up
 * again. Add, remove and Dispose all lock the instance while they change the shared helper list
 * and connection point.
 */
#pragma warning disable 1591

namespace GraphBuilderLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;
    
    
    internal sealed class _IAudioStreamCOMEvents_EventProvider : _IAudioStreamCOMEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Kept from construction and only queried in Init, so it outlives any number of lookups
        /// and releases of the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one sink helper per added handler, in the order they were added. It is null before
        /// the first add and after the last remove or Dispose.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means no sink is advised, and add uses this to decide whether Init must run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Asks the container for the connection point of the interface identified below and starts
        /// an empty helper list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid riid = new Guid(new byte[] {
                        110,
                        71,
                        177,
                        68,
                        3,
                        48,
                        205,
                        71,
                        183,
                        199,
                        155,
                        244,
                        203,
                        150,
                        16,
                        134});
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        public void add_FireStop(_IAudioStreamCOMEvents_FireStopEventHandler handler)
        {
            // Locking the instance keeps concurrent adds and removes from interleaving with Init
            // or the list, and the finally releases the lock even when Advise throws.
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IAudioStreamCOMEvents_SinkHelper helper = new _IAudioStreamCOMEvents_SinkHelper();
                int cookie = 0;
                // Advise returns a cookie naming this one connection. Adding the same handler
                // twice gives two helpers with two cookies.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_FireStopDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_FireStop(_IAudioStreamCOMEvents_FireStopEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // A null list means nothing is advised, so the remove does nothing. A handler that
                // matches no helper is ignored too.
                if ((this.m_aEventSinkHelpers != null))
                {
                    int n = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < n); index = (index + 1))
                    {
                        _IAudioStreamCOMEvents_SinkHelper helper = ((_IAudioStreamCOMEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // Delegate Equals compares target and method, and only the first matching
                        // helper is removed on each call.
                        if (((helper.m_FireStopDelegate != null) 
                                    && helper.m_FireStopDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // n was counted before RemoveAt, so n == 1 means the list is now
                            // empty. Both fields are cleared so that the next add runs Init again.
                            if ((n == 1))
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Leaving the loop here also stops it from indexing into the list that
                            // RemoveAt just shortened.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Routes += and -= on the interface event to the add and remove methods above.
        /// </summary>
        event _IAudioStreamCOMEvents_FireStopEventHandler _IAudioStreamCOMEvents_Event.FireStop
        {
            add { this.add_FireStop(value); }
            remove { this.remove_FireStop(value); }
        }
        
        public _IAudioStreamCOMEvents_EventProvider(object connectionPointContainer)
        {
            this.m_ConnectionPointContainer = ((IConnectionPointContainer)(connectionPointContainer));
        }
        
        /// <summary>
        /// Dispose calls SuppressFinalize, so this runs only when Dispose was not called first.
        /// </summary>
        ~_IAudioStreamCOMEvents_EventProvider()
        {
            this.Dispose();
        }
        
        /// <summary>
        /// Unadvises every listed helper and releases the connection point, as the last remove does.
        /// </summary>
        public void Dispose()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // When nothing is advised this block is skipped, so a second Dispose does nothing.
                if ((this.m_ConnectionPoint != null))
                {
                    foreach (_IAudioStreamCOMEvents_SinkHelper helper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            catch (System.Exception)
            {
                // The finalizer thread must not throw; a connection point that is already gone
                // leaves nothing to release.
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
            // This sits outside the try, so finalization is suppressed even when unadvising
            // failed.
            System.GC.SuppressFinalize(this);
        }
    }
}

#pragma warning restore 1591
