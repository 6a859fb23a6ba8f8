using System;

namespace FirstKeysGui.ExerciseWindow
{
    /// <summary>
    /// Raised by ExerciseViewModel when its exercise window should close.
    /// </summary>
    public delegate void RequestWindowClosedHandler(object sender, EventArgs e);
}
