namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// Holds one category value; Maximum is fixed at 0 by both constructors and is unused by the
    /// value lookup.
    /// </summary>
    public class Break
    {
        public Break()
        {            
            Name = string.Empty;
            Maximum = 0;
        }
        public Break(string name)
        {
            Name = name;
            Maximum = 0;
        }

        /// <summary> 
        /// Gets or sets the double precision break value. 
        /// </summary> 
        public double? Maximum { get; set; }

        public string Name { get; set; }
    }
}
