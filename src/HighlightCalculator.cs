/*
 * Maps each cost value to a color on a green-yellow-red scale, from the lowest value in green to
 * the highest in red.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace VdcModuleFived
{
    public static class HighlightCalculator
    {
        public static Dictionary<double, Color> BuildColorMap(List<double> costValues)
        {
            Dictionary<double, Color> colorMap = new Dictionary<double, Color>();
            // The caller's list is sorted in place. Duplicate values share one key and one color.
            costValues.Sort();
            double minCost = costValues.FirstOrDefault();
            double maxCost = (costValues.LastOrDefault() - minCost);
            double ratio = 510 / maxCost;
            // If the list is empty or all values are equal, the range is zero and an empty map is
            // returned.
            if (Math.Abs(maxCost) < 0.0000000001)
                return colorMap;
            foreach (double dValue in costValues)
            {
                int rValue = 0;
                int gValue = 255;
                double pivot = ((dValue - minCost) * ratio);

                // For the values 10, 20 and 30, the range is 20 and the ratio 25.5. 10 gives pivot
                // 0, which is green (0,255,0). 20 gives pivot 255 and takes the else branch, which
                // is yellow (255,255,0). 30 gives pivot 510, which is red (255,0,0).
                if (((pivot / 510) < 0.5))
                    rValue += (int)pivot;
                else
                {
                    rValue = 255;
                    gValue -= (int)(pivot - 255);
                }
                Color curColor = Color.FromArgb(255, rValue, gValue, 0);
                colorMap[dValue] = curColor;
            }
            return colorMap;
        }
    }
}
