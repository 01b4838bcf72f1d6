/*
 * Turns command text into a PresentationCommand only when the command name is on a fixed list. The
 * type initializer fills a static SortedList once, keyed case-insensitively.
 * CreatePresentationCommand parses the text first and returns null when the parsed name is not
 * listed. Otherwise it returns the command, cutting GotoPage down to at most four parameters.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Valbetro.Model {
    public sealed class PresentationCommandFilter {
        static private SortedList _acceptableCommands;
        static PresentationCommandFilter() {
            // With case-insensitive keys, "gotopage" or "PLAY" are accepted the same as "GotoPage"
            // or "Play".
            _acceptableCommands = new SortedList(CaseInsensitiveComparer.Default);

            addAcceptableCommand("BuildPause");
            addAcceptableCommand("BuildResume");
            addAcceptableCommand("GotoPage");
            addAcceptableCommand("HighlightGroupShow");
            addAcceptableCommand("OpenPowerpoint");
            addAcceptableCommand("ShellApp");
            addAcceptableCommand("WebBrowserOpen");
            addAcceptableCommand("ActorHide");
            addAcceptableCommand("ActorScroll");
            addAcceptableCommand("ActorSetProperty");
            addAcceptableCommand("ActorShow");
            addAcceptableCommand("HistoryBackward");
            addAcceptableCommand("HistoryForward");
            addAcceptableCommand("LayerDisplay");

            addAcceptableCommand("LayerHide");
            addAcceptableCommand("NavModeToggle");
            addAcceptableCommand("Pause");
            addAcceptableCommand("Play");
            addAcceptableCommand("PlayPause");
            addAcceptableCommand("SpeakerNotesDisplay");
            addAcceptableCommand("Start");
            addAcceptableCommand("Stop");
            addAcceptableCommand("AppExit");
            addAcceptableCommand("Commands");

            addAcceptableCommand("ConfigShow");
            addAcceptableCommand("NavModeToggle");
            addAcceptableCommand("PresentationRun");
            addAcceptableCommand("PrintPages");
            addAcceptableCommand("PrintSpeakerNotes");
            addAcceptableCommand("PresentationFillNotes");
            addAcceptableCommand("SetVariable");
        }
        
        /// <summary>
        /// Assigning through the indexer, rather than Add, makes a repeated name such as
        /// NavModeToggle overwrite its entry instead of throwing.
        /// </summary>
        static private void addAcceptableCommand(string cmdName_) {
            _acceptableCommands[ cmdName_ ] = cmdName_;
        }

        /// <summary>
        /// Parsing happens before the check, so text with "(" and no ")" throws from the
        /// constructor instead of returning null.
        /// </summary>
        public PresentationCommand CreatePresentationCommand(String command_, String description_) {
            PresentationCommand cmd = new PresentationCommand(command_, description_);

            if (!_acceptableCommands.Contains(cmd.Name))
                return null;

            // The name is compared ignoring case under en-US with user overrides off. Extra
            // parameters are removed from the end: with six parameters, indices 5 and then 4 go,
            // leaving 0 through 3.
            if (string.Compare(cmd.Name, "GoToPage", true, new CultureInfo("en-US", false)) == 0)
            {
                for (int i = cmd.Params.Count - 1; i >= 4; i--)
                {
                    cmd.Params.RemoveAt(i);
                }
            }
            return cmd;
        }
    }
}
