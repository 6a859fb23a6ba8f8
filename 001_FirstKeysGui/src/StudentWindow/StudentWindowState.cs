namespace FirstKeysGui.StudentWindow
{
    /// <summary>
    /// The screens of the student window. StudentWindowViewModel shows the view of the current
    /// state and hides the others.
    /// </summary>
    /// <version major="1" minor="0" date="2010/07/01" />
    public enum StudentWindowState
    {
        SelectUser,
        SelectExercise,
        BuildExercise,
        SelectActivity,
        SelectTextList,
        Exercise
    }
}
