namespace Lib.Models
{
    /// <summary>
    /// The body parts that the body-part screen offers, AllExercises for its show-all button, and
    /// the other kinds of exercise that the list's pictures name.
    /// </summary>
    public enum ExerciseType
    {
        UpperArms,
        LowerArms,
        Knees,
        Fists,
        Shoulders,
        Neck,
        UpperBacks,
        LowerBacks,
        AllExercises,
        Core,
        Lower,
        Mental,
        Yoga,
        Upper,
        Pilates,
        Fullbody,
        Cardio,
        Healthy,
    }
}
