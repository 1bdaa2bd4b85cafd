using System;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// Delegate used for reporting progress to the player.
    /// </summary>
    /// <param name="id">A string representing the id that triggered this
    /// callback. Can be an achievementId, questId or eventId depending on the
    /// instance that created this callback.</param>
    /// <param name="progress">A value from 0.0 to 100.0 representing the
    /// progress the player has made. A value of 100.0 indicates the player has
    /// completed this milestone.</param>
    /// <param name="callback">An action to invoke when the attempt to display
    /// UI is complete. This parameter is optional and if passed, the client
    /// will invoke this action after trying to show the UI for this milestone.
    /// The parameter to the action is a bool which is true if some UI was
    /// shown to the player.</param>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
