/*
 * Checks the event commands attached to a presentation's assets and reports each command that
 * fails. ValidatePresentation walks every slide not flagged as removed, and ValidateSlide checks
 * one slide; both create one ValidationContext and pass it through validateSlideImpl and
 * validateAsset, which set its Slide, Asset, Command and EventName in turn before
 * ValidatePresentationCommand runs. GoToPage commands are checked against slide and layer names,
 * and other commands have their ActorName parameters checked against the slide's assets. One
 * context is reused and overwritten as validation proceeds, so each failure is stored as a copy,
 * giving one independent ValidationContext per failing command.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Valbetro.Model
{
    #region CommandLinksValidator

    /// <summary>
    ///  Performs command links validation.
    /// </summary>
    public class CommandLinksValidator : IDisposable
    {
        #region Public Methods
        /// <summary>
        /// Performs full presentation command links validation.
        /// </summary>
        /// <param name="presentation">The presentation to validate.</param>
        /// <returns>Validation error list.</returns>
        public IList ValidatePresentation (Presentation presentation)
        {
            // A single context serves every slide; validateSlideImpl overwrites its Slide each
            // time, so only the presentation is set once here.
            ValidationContext ctx = new ValidationContext();
            IList errors = new ArrayList();
            ctx.Presentation = presentation;

            foreach (Slide slide in presentation.Slides)
            {
                // Slides flagged as removed are skipped entirely, so commands on them never
                // produce errors.
                if (slide.IsRemoved)
                    continue;

                validateSlideImpl (slide, ctx, errors);
            }

            // An empty list means every checked command passed.
            return errors;
        }

        /// <summary>
        /// Performs command links validation of a single slide.
        /// </summary>
        /// <param name="slide">The slide to validate.</param>
        /// <returns>Validation error list.</returns>
        public IList ValidateSlide (Slide slide)
        {
            ValidationContext ctx = new ValidationContext();
            // The presentation comes from the slide itself, because GoToPage and actor checks look
            // up slide names and command declarations through it.
            ctx.Presentation = slide.Presentation;
            IList errors = new ArrayList();
            validateSlideImpl (slide, ctx, errors);
            return errors;
        }
        #endregion

        #region Protected Methods
        static CommandLinksValidator ()
        {
            // Keys compare case-insensitively, so "UP" or "Left" also match. Only the keys are
            // read, by ContainsKey in the name checks, where these four words pass as slide names
            // without any slide lookup.
            _gotoCommands = new SortedList (System.Collections.CaseInsensitiveComparer.Default);
            _gotoCommands.Add ("up", "up");
            _gotoCommands.Add ("down", "down");
            _gotoCommands.Add ("left", "left");
            _gotoCommands.Add ("right", "left");
        }
        /// <summary>
        /// Validates the commands of all assets on the slide.
        /// </summary>
        protected virtual void validateSlideImpl (Slide slide, ValidationContext ctx, IList errorCtxs)
        {
            // Set before the asset loop because validateActorParams reads ctx.Slide.Assets to
            // resolve actor names.
            ctx.Slide = slide;

            foreach (Asset asset in slide.Assets)
                validateAsset (asset, ctx, errorCtxs);
        }

        /// <summary>
        /// Collects the non-empty event commands of the asset, keyed by event name.
        /// </summary>
        protected static IDictionary _getCommands (Asset asset)
        {
            // Events whose text is empty or only whitespace are left out and never validated. A
            // Hashtable has no fixed key order, so one asset's errors may come back in any event
            // order.
            IDictionary commands = new Hashtable();

            if (asset.OnHide.Trim().Length > 0)
                commands.Add ("OnHide", new PresentationCommand (asset.OnHide, ""));

            if (asset.OnLeftClick.Trim().Length > 0)
                commands.Add ("OnLeftClick", new PresentationCommand (asset.OnLeftClick, ""));

            if (asset.OnLoad.Trim().Length > 0)
                commands.Add ("OnLoad", new PresentationCommand (asset.OnLoad, ""));

            if (asset.OnPlayToEnd.Trim().Length > 0)
                commands.Add ("OnPlayToEnd", new PresentationCommand (asset.OnPlayToEnd, ""));

            if (asset.OnRightClick.Trim().Length > 0)
                commands.Add ("OnRightClick", new PresentationCommand (asset.OnRightClick, ""));

            if (asset.OnRollover.Trim().Length > 0)
                commands.Add ("OnRollover", new PresentationCommand (asset.OnRollover, ""));

            if (asset.OnShow.Trim().Length > 0)
                commands.Add ("OnShow", new PresentationCommand (asset.OnShow, ""));

            if (asset.OnTimer.Trim().Length > 0)
                commands.Add ("OnTimer", new PresentationCommand (asset.OnTimer, ""));

            return commands;
        }

        /// <summary>
        /// Validates the event commands of an asset.
        /// </summary>
        protected virtual void validateAsset (Asset asset, ValidationContext ctx, IList errorCtxs)
        {
            ctx.Asset = asset;
            IDictionary commands = _getCommands (asset);

            foreach (string evName in commands.Keys)
            {
                PresentationCommand cmd = commands[evName] as PresentationCommand;

                // The same context is overwritten for each event; the copy taken on failure keeps
                // that moment's Command, EventName, Error and ErrorParam, so later iterations do
                // not alter errors already recorded.
                ctx.Command = cmd;
                ctx.EventName = evName;
                if (!ValidatePresentationCommand (ctx))
                    errorCtxs.Add (new ValidationContext(ctx));
            }
        }

        /// <summary>
        /// Validates the command held by the context.
        /// </summary>
        public virtual bool ValidatePresentationCommand (ValidationContext ctx)
        {
            PresentationCommand cmd = ctx.Command;
            // The name comparison ignores case under a fixed en-US culture, so "gotopage" and
            // "GOTOPAGE" both take the GoToPage path; every other command goes to the actor check.
            if (0 == string.Compare ("GoToPage", ctx.Command.Name, true, new CultureInfo ("en-US", false)))
                return validateGoToPageCmd (ctx);
            return validateActorParams (ctx);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Parameters are read as up to two pairs: indexes 0 and 1 are an interactive slide and
        /// layer, indexes 2 and 3 a linear slide and layer. Checking stops at the first failure,
        /// whose message and parameter index go into the context. Example: ("Intro", "5") passes
        /// when slide Intro exists, is not removed and has a layer named 5; ("Intro", "") passes
        /// once the slide is found, because an empty layer name is accepted.
        /// </summary>
        private bool validateGoToPageCmd (ValidationContext ctx)
        {
            PresentationCommand cmd = ctx.Command;
            if (cmd.Params.Count == 0)
            {
                ctx.Error = "No page and layer links are specified.";
                ctx.ErrorParam = 1;
                return false;
            }

            if (cmd.Params.Count >= 1)
            {
                if (cmd.Params[0].Length == 0)
                {
                    ctx.Error = "Interactive slide name is empty";
                    ctx.ErrorParam = 0;
                    return false;
                }

                if (!validateSlideName (ctx.Presentation, cmd.Params[0]))
                {
                    ctx.Error = "Interactive slide name is invalid or empty or slide has been removed.";
                    ctx.ErrorParam = 0;
                    return false;
                }

                // The layer is checked only when a second parameter exists, and it is looked up on
                // the slide named by parameter 0.
                if (cmd.Params.Count >= 2)
                {
                    if (!validateSlideAndLayerNames (ctx.Presentation, cmd.Params[0], cmd.Params[1]))
                    {
                        ctx.Error = "Interactive layer name is invalid or empty.";
                        ctx.ErrorParam = 1;
                        return false;
                    }
                }
            }
            // The linear pair is checked on its own; an empty parameter 2 fails here through
            // validateSlideName.
            if (cmd.Params.Count >= 3)
            {
                if (!validateSlideName (ctx.Presentation, cmd.Params[2]))
                {
                    ctx.Error = "Linear slide name is invalid or empty or slide has been removed.";
                    ctx.ErrorParam = 2;
                    return false;
                }

                if (cmd.Params.Count >= 4)
                {
                    if (!validateSlideAndLayerNames (ctx.Presentation, cmd.Params[2], cmd.Params[3]))
                    {
                        ctx.Error = "Linear layer name is invalid or empty.";
                        ctx.ErrorParam = 3;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A name passes without lookup when it is wrapped in braces, such as "{next}", or is one
        /// of the direction keys; otherwise a slide with that name must be found in pres.Slides and
        /// must not be flagged as removed.
        /// </summary>
        private static bool validateSlideName (Presentation pres, string slideName)
        {
            if (slideName.Length == 0)
                return false;

            if (slideName.StartsWith("{") && slideName.EndsWith("}"))
                return true;

            if (_gotoCommands.ContainsKey(slideName))
                return true;

			Slide slide = pres.Slides.FindByName(slideName);
            return (slide != null && slide.IsRemoved == false);
        }

        /// <summary>
        /// Direction keys and braced names pass before any lookup; otherwise the slide must exist
        /// and not be removed. Once it is found, an empty or braced layer name passes, and any
        /// other layer name must match a layer on that slide.
        /// </summary>
        private static bool validateSlideAndLayerNames (Presentation pres, string slideName, string layerName)
        {
            if (_gotoCommands.ContainsKey (slideName))
                return true;

			if(slideName.StartsWith("{") && slideName.EndsWith("}"))
				return true;

			Slide slide = pres.Slides.FindByName (slideName);
			if (slide == null || slide.IsRemoved == true)
                return false;

			if(layerName.Length == 0)
				return true;

			if(layerName.StartsWith("{") && layerName.EndsWith("}"))
				return true;
			return slide.Layers.FindByName(layerName) != null;
		}

		/// <summary>
		/// Finds the presentation's command declaration whose name matches case-insensitively; a
		/// command with no declaration passes unchecked. Each declared parameter named ActorName
		/// marks a call position whose value must be "Me", a braced placeholder, or the name of an
		/// asset on the current slide.
		/// </summary>
		private static bool validateActorParams(ValidationContext ctx)
		{
            PresentationCommand dec = null;
            foreach (PresentationCommand decl in ctx.Presentation.PresentationCommands)
                if (0 == string.Compare (decl.Name, ctx.Command.Name, true, new CultureInfo("en-US", false)))
                {
                    dec = decl;
                    break;
                }
            if (dec == null)
                return true;

            int actor_d = dec.Params.IndexOfParam ("ActorName");

            AssetCollection assets = ctx.Slide.Assets;
			
			// The loop ends when the index is negative or not below the call's own parameter
			// count, so a call with fewer arguments than declared is not an error. Example: if
			// IndexOfParam yields 0 and then 2, a call with two parameters checks only index 0,
			// since 2 is not below 2.
			for (int i=actor_d; i>=0 && i<ctx.Command.Params.Count; i=dec.Params.IndexOfParam ("ActorName", i+1))
			{
				String actor = ctx.Command.Params[i];
				
				if(0 == string.Compare("Me", actor, true, new CultureInfo("en-US", false)))
					continue;
				
				if(actor.StartsWith("{") && actor.EndsWith("}"))
					continue;
				
				// ErrorParam records the position of the first unknown actor, and later actors are
				// not checked.
				if(assets.FindByName(actor) == null)
                {
					ctx.Error = "Parameter must refer existing asset name.";
					ctx.ErrorParam = i;
                    return false;
                }
			}
			return true;
		}

		private static bool validateActorName(Slide slide, string actorName)
		{
			if(0 == string.Compare("Me", actorName, true, new CultureInfo("en-US", false)))
				return true;

            Asset asset = slide.Assets.FindByName(actorName);
			return (asset != null && asset.IsRemoved == false);
        }
        #endregion

        #region IDisposable Members

        public void Dispose ()
        {
        }

        #endregion

        #region Fields
        /// <summary>
        /// Filled once by the static constructor before any member is used; the shown code only
        /// reads it afterwards.
        /// </summary>
        private static SortedList _gotoCommands;
        #endregion

        #region ValidationContext
        /// <summary>
        /// Holds the state of a validation and the error found.
        /// </summary>
        public sealed class ValidationContext
        {
            #region PublicMethods
            /// <summary>
            /// Creates an empty validation context.
            /// </summary>
            public ValidationContext()
            { }
            /// <summary>
            /// Creates a copy of the specified validation context.
            /// </summary>
            /// <param name="that">The context to copy.</param>
            public ValidationContext (ValidationContext that)
            {
                // Copies every field, including Error and ErrorParam, so a recorded failure keeps
                // its slide, asset, event and message after the validator moves on.
                _presentation = that._presentation;
                _slide = that._slide;
                _asset = that._asset;
                _evenName = that._evenName;
                _command = that._command;
                _error = that._error;
                _errorParam = that._errorParam;
            }
            #endregion

            #region PublicProperties
            public Presentation Presentation
            {
                get {return _presentation;}

                set {_presentation = value;}
            }
            public Slide Slide
            {
                get {return _slide;}

                set {_slide = value;}
            }

            public Asset Asset
            {
                get {return _asset;}

                set {_asset = value;}
            }
            public string EventName
            {
                get { return _evenName; }

                set { _evenName = value; }
            }
            public PresentationCommand Command
            {
                get { return _command; }

                set { _command = value; }
            }
            public string Error
            {
                get { return _error; }

                set { _error = value; }
            }
            public int ErrorParam
            {
                get { return _errorParam; }

                set { _errorParam = value; }
            }

            /// <summary>
            /// Writes the command back to the asset event it was taken from.
            /// </summary>
            public void UpdateAssetEvent ()
            {
                // Writes the command back to the event named by EventName, which matches the keys
                // set in _getCommands; any other name, or a missing asset or command, leaves the
                // asset unchanged.
                if (Asset == null || Command == null)
                    return;
                if (EventName != null)
                {
                    switch (EventName)
                    {
                        case "OnHide":      Asset.OnHide = Command.Command; break;
                        case "OnLeftClick": Asset.OnLeftClick = Command.Command; break;
                        case "OnLoad":      Asset.OnLoad = Command.Command; break;
                        case "OnPlayToEnd": Asset.OnPlayToEnd = Command.Command; break;
                        case "OnRightClick": Asset.OnRightClick = Command.Command; break;
                        case "OnRollover":  Asset.OnRollover = Command.Command; break;
                        case "OnShow":      Asset.OnShow = Command.Command; break;
                        case "OnTimer":     Asset.OnTimer = Command.Command; break;
                    }
                }
            }
            #endregion
            #region Fields
            private Presentation _presentation;
            private Slide _slide;
            private Asset _asset;
            private string _evenName;
            private PresentationCommand _command;
            /// <summary>
            /// An empty message and a parameter index of -1 mean that no failure has been recorded
            /// on this context.
            /// </summary>
            private string _error = string.Empty;
            private int _errorParam = -1;
            #endregion
        }
        #endregion

    }
    #endregion
}
