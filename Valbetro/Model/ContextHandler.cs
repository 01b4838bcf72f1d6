using System;
using System.Collections;

namespace Valbetro.Model
{
    /// <summary>
    /// Manages a collection of 'active' Contexts. This class maintains the current Context.
    /// </summary>
    public class ContextHandler
    {
        #region Fields
        /// <summary>
        /// The only instance of the class (the `singleton').
        /// </summary>
        protected static ContextHandler mInstance = new ContextHandler();
        /// <summary>
        /// The active Contexts.
        /// </summary>
        private ArrayList mContexts = new ArrayList();
        /// <summary>
        /// The currently active Context.
        /// </summary>
		private Context mActiveContext = null;
		#endregion Fields

		#region PublicMethods
		protected ContextHandler()
		{
		}
		#endregion PublicMethods
		#region PublicProperties
		/// <summary>
		/// Returns an ArrayList with all active Contexts.
		/// </summary>
		public ArrayList Contexts
		{ 
			get {return mContexts;}
		}
		
		/// <summary>
		/// Gets the currently active Context.
		/// </summary>
		public Context ActiveContext
		{ 
			get {return mActiveContext;}
		}

		/// <summary>
		/// ContextHandler never gets destructed, except at the end of program execution.
		/// </summary>
		public static ContextHandler Instance
		{ 
		    get {return mInstance;}
		}

		/// <summary>
		/// Makes the specified Context the active one and raises ActiveChanged.
		/// </summary>
		public void  SetActive (object sender, Context context)
		{
            // If mActiveContext = context - context already is active
            if (mActiveContext == context)
                return;
			// If mContexts doesn't contain context, clear the active context,
			// because the context has possibly not been added
			// to the list of active contexts, and setting it active 
			// won't have any effect when the Context closes.
			if (mContexts.Contains(context))
				mActiveContext = context;
            else 
                // Likely simply closing down the app...					
                mActiveContext = null; //we don't want errors later
            // Raised even when the context was not registered, in which case the argument carries
            // null.
            OnActiveChanged(sender, new ActiveChangedEventArgs(mActiveContext));
        }
		
		/// <summary>
		/// Removes the specified Context, deactivating it first if it is active.
		/// </summary>
		public void Remove (object sender, Context context)
		{
			if (mContexts.Contains(context))
			{
                // Deactivates first, so ActiveChanged fires while the context is still in the
                // list.
                if (context == mActiveContext)
                    SetActive(sender, null);
				mContexts.Remove(context);
			}
        }

		/// <summary>
		/// Adds a Context and optionally makes it the active one.
		/// </summary>
		public void Add (object sender, Context context, bool setActive)
		{
			// Not guarded against duplicates. A context added twice is listed twice and needs two
			// calls to Remove.
			mContexts.Add(context);
			if (setActive)
				SetActive(sender, context);
		}
        #endregion PublicProperties
        #region Events
		public delegate void ActiveChangedEventHandler (object sender, ActiveChangedEventArgs args);
            	
        /// <summary>
        /// Fires when Context.ActiveContext has changed.
        /// </summary>
        public event ActiveChangedEventHandler ActiveChanged;

        /// <summary>
        /// Handlers run synchronously on the caller's thread.
        /// </summary>
        private void OnActiveChanged(object sender, ActiveChangedEventArgs e)
        {
            if (ActiveChanged != null)
                ActiveChanged(sender, e);
        }
        #endregion
    } // end class
} // end namespace
