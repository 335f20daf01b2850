/*
 * Describes each screen that Windows Forms reports as a Monitor whose size and corners are stored
 * as text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.Machine
{
    public class MonitorProvider : IMonitorProvider
    {
        public IEnumerable<Monitor> GetMonitors()
        {
            // The query is lazy, so screens are read when the caller enumerates the result, not
            // when this method returns.
            return Screen.AllScreens.Select(Convert);
        }

        /// <summary>
        /// Right and Bottom are the edges just past the screen, so a 1920x1080 screen at (0,0)
        /// gives the corners (0,0) and (1920,1080).
        /// </summary>
        private Monitor Convert(Screen screen)
        {
            var rectangle = screen.Bounds;
            return new Monitor
            {
                Primary = screen.Primary,
                Resolution = $"{rectangle.Width}x{rectangle.Height}",
                LeftTopPoint = $"({rectangle.Left},{rectangle.Top})",
                RightBottomPoint = $"({rectangle.Right},{rectangle.Bottom})"
            };
        }
    }
}
