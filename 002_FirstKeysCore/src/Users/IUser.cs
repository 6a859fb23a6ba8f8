/*
 * Declares one user's profile: name, avatar, colour, gap, keyboard and timing preferences, hint
 * and lives counts, keyboard layouts keyed by string and the spoken help setting, plus the user's
 * reports, deleting one, moving to the next avatar, and events for report and avatar changes.
 */
using System;
using System.Collections.Generic;
using FirstKeysCore.Reports;
using FirstKeysCore.Activities;

namespace FirstKeysCore.Users
{
    public interface IUser
    {
        String Name { get; set; }
        String AvatarFileName { get; set; }
        bool UseHighContrastColours { get; set; }
        GapStyle GapStyle { get; set; }
        int TimeToShowCompleteWord { get; set; }
        bool IsKeyboardUpper { get; set; }
        bool IsClickToType { get; set; }
        Dictionary<String, String> KeyboardLayouts { get; set; }
        int KeysBeforeHint { get; set; }
        int LivesBeforeNextText { get; set; }
        bool IsSpokenBefore { get; set; }

        SoundEffects TextSound { get; set; }

        event EventHandler ReportsChanged;
        event EventHandler AvatarChanged;

        IEnumerable<Reports.IReport> GetReports();
        void DeleteReport(IReport report);

        void NextAvatarImage();
    }
}
