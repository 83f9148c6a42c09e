using System.Collections.Generic;
using System.Windows;

namespace MetroSnake
{
    /// <summary>
    /// Interface IPlayItem
    /// </summary>
    public interface IPlayItem
    {
        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        Point Location { get; set; }
    }

    /// <summary>
    /// Interface ICompositePlayItem
    /// </summary>
    interface ICompositePlayItem
    {
        /// <summary>
        /// Gets or sets the elements.
        /// </summary>
        /// <value>The elements.</value>
        List<PlayItem> Elements { get; set; }    
    }
}
