namespace Kontur.FormsClassification.Core
{
    /// <summary>
    /// Apply mode of <see cref="Tools.TimeBlock"/>
    /// </summary>
    public enum ApplyTimeBlocks
    {
        /// <summary>
        /// Using default (last) <see cref="Tools.TimeBlock.Content"/> 
        /// </summary>
        None = 0,

        /// <summary>
        /// Using default <see cref="Tools.TimeBlock.Content"/> and <see cref="Tools.TimeBlock"/>'s included date time in past
        /// </summary>
        FromPast = 1,

        /// <summary>
        /// Using default <see cref="Tools.TimeBlock.Content"/> and <see cref="Tools.TimeBlock"/>'s included date time in future and past
        /// </summary>
        FromAll = 2
    }
}
