/*
 * Connects a COM connection point to two .NET events, FireStop and FireNext, which share one
 * connection point and one list of sink helpers. Each handler added, of either kind, gets its own
 * helper advised on the connection point. Only that event's delegate field is set on the helper,
 * and the returned cookie is kept for unadvising. The connection point is looked up on the first
 * add of either event and released only when the last helper of any kind is removed. So a
 * remaining FireNext handler keeps it held after every FireStop handler is gone. Add, remove and
 * Dispose all lock the instance.
 */
#pragma warning disable 1591

namespace GraphBuilderLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;
    
    
    internal sealed class _ICPlayListCOMEvents_EventProvider : _ICPlayListCOMEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Kept from construction and only queried in Init, so it outlives each lookup and release
        /// of the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Helpers for both events share this list, and each helper carries the delegate of just
        /// the one event it was added for. It is null before the first add and after the last
        /// remove or Dispose.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means no sink is advised, and both add methods use this to decide whether Init must
        /// run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Asks the container for the connection point of the interface identified below and starts
        /// an empty helper list shared by both events.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid riid = new Guid(new byte[] {
                        229,
                        145,
                        122,
                        152,
                        22,
                        32,
                        6,
                        66,
                        157,
                        35,
                        161,
                        183,
                        19,
                        29,
                        183,
                        203});
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        public void add_FireStop(_ICPlayListCOMEvents_FireStopEventHandler handler)
        {
            // Locking the instance serializes this with the other add, both removes and Dispose,
            // and the finally releases the lock even when Advise throws.
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICPlayListCOMEvents_SinkHelper helper = new _ICPlayListCOMEvents_SinkHelper();
                int cookie = 0;
                // Advise returns a cookie naming this one connection. Adding the same handler
                // twice gives two helpers with two cookies.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Only the FireStop field is set, so remove_FireNext never matches this helper.
                helper.m_FireStopDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_FireStop(_ICPlayListCOMEvents_FireStopEventHandler handler)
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
                        _ICPlayListCOMEvents_SinkHelper helper = ((_ICPlayListCOMEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // The null check passes over FireNext helpers, whose FireStop field stays
                        // unset. Equals then compares target and method, and one helper is removed
                        // per call.
                        if (((helper.m_FireStopDelegate != null) 
                                    && helper.m_FireStopDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // n counts helpers of both events before RemoveAt, so the release
                            // happens only when this was the last helper of either kind. For
                            // example, one FireStop and one FireNext handler give n = 2, so
                            // removing the FireStop one keeps the connection point.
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
        
        public void add_FireNext(_ICPlayListCOMEvents_FireNextEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICPlayListCOMEvents_SinkHelper helper = new _ICPlayListCOMEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Only the FireNext field is set, so remove_FireStop never matches this helper.
                helper.m_FireNextDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_FireNext(_ICPlayListCOMEvents_FireNextEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int n = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < n); index = (index + 1))
                    {
                        _ICPlayListCOMEvents_SinkHelper helper = ((_ICPlayListCOMEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // The null check passes over FireStop helpers. Only the first helper with
                        // an equal FireNext delegate is removed.
                        if (((helper.m_FireNextDelegate != null) 
                                    && helper.m_FireNextDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // As in remove_FireStop, n includes helpers of both events. The
                            // connection point is released only when nothing at all remains
                            // advised.
                            if ((n == 1))
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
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
        /// The cast throws if the object is not a connection point container. No connection point
        /// is requested until the first add.
        /// </summary>
        public _ICPlayListCOMEvents_EventProvider(object connectionPointContainer)
        {
            this.m_ConnectionPointContainer = ((IConnectionPointContainer)(connectionPointContainer));
        }
        
        ~_ICPlayListCOMEvents_EventProvider()
        {
            // Dispose calls SuppressFinalize, so this runs only when Dispose was not called first.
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
                    // Helpers of both events are unadvised alike, each by its own cookie.
                    foreach (_ICPlayListCOMEvents_SinkHelper helper in this.m_aEventSinkHelpers)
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
