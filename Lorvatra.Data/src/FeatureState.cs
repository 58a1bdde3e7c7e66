namespace Lorvatra.Data
{
    /// <summary>
    /// Order is important. 
    /// </summary>
    public enum FeatureState
    {
        /// <summary>
        /// Members keep their default values from zero upward, so reordering them changes stored
        /// and compared values.
        /// </summary>
        None,
        Add,
        Update,
        Delete
    }
}
