namespace MelsaTor.Win.Helpers
{
    public enum AssemblyPrintout
    {
        /// <summary>
        /// Roll list printout; unnamed members keep default numbering, so reordering changes stored
        /// values.
        /// </summary>
        Roll,
        WithoutVote,
        /// <summary>
        /// Присутствующих на общем собрании
        /// </summary>
        Present
    }
}
