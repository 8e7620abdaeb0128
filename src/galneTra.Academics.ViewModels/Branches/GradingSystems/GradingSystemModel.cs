/*
 * Turns a numeric average into display text and a scale name for a grading system. Grade picks the
 * matching scale from Scales, decides whether to print two decimals or a whole number, and then
 * either formats the average itself or substitutes the scale's value.
 */
using System.Collections.Generic;
using System.Linq;
using galneTra.Academics.ViewModels.Branches.GradeScales;
using galneTra.Academics.ViewModels.Branches.GradingSystems.Forms;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.Academics.ViewModels.Branches.GradingSystems
{
    public record GradingSystemModel : GradingSystemCreateForm
    {
        public string Ticks { get; set; }
        public Dictionary<double, KeyValue<string, double>> Values { get; set; }
        public double Step { get; set; }
        public string Format { get; set; } 
        /// <summary>
        /// Declares a separate Scales collection that hides the base form's ObservableHashSet, so
        /// code holding a base-typed reference sees that other set.
        /// </summary>
        public virtual ICollection<GradeScaleModel> Scales { get; set; } 

        public GradingSystemModel()
        {
            Values = new Dictionary<double, KeyValue<string, double>>();
            Scales = new HashSet<GradeScaleModel>();
        }

        public (string avg, string name) Grade(double avg)
        {
            // Ordered by Value then Max, the first scale whose Max is at least avg wins: with A
            // {Value 4, Max 20} and B {Value 3, Max 15}, an average of 14 gives B and 18 gives A.
            var scale = Scales.OrderBy(e => e.Value)
                .ThenBy(e => e.Max)
                .FirstOrDefault(e => avg <= e.Max);

            // Two decimals are shown for the Gpa method, for a fractional Precision such as 0.5,
            // or when any scale value has a fraction like 3.7; otherwise 14.6 prints as 15.
            var isDecimal = AverageMethod == GradeAverageMethod.Gpa || Precision % 1 > 0 || Scales.Any(e => e.Value % 1 > 0);

            string RemainZero(double? number)
            {
                return isDecimal ? $"{number:F2}" : $"{number:0}";
            }

            // An average above every Max leaves scale null, so the raw average is shown and the
            // returned name is null.
            if (AverageMethod == GradeAverageMethod.Avg || scale == null)
            {
                var value = RemainZero(avg);
                if (Representation == GradeRepresentation.Alpha && scale != null && !string.IsNullOrEmpty(scale.Alpha))
                {
                    value += $" ({scale.Alpha})"; 
                }
                return (value,  scale?.Name);
            }

            // Other methods show the scale's own value, falling back to the average when that
            // value is null.
            return (RemainZero(scale.Value ?? avg), scale.Name);
        }
    }
}
