/*
 * Plain data for one exercise: an id, its ExerciseType, a title, a description and an embedded
 * YouTube link.
 */
namespace Lib.Models
{
    public class Exercise
    {
        public int Id { get; set; }
        public ExerciseType Type { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// In the embed form http://www.youtube.com/embed/ID.
        /// </summary>
        public string YoutubeLink { get; set; }
    }
}
