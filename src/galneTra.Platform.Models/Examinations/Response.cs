/*
 * Records one student's answer to a question as text, a boolean or the chosen answer sets. The
 * link to the question is configured on QcmQuestion.
 */
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Examinations;

public class Response(
) : RootEntity<Response>(
)
{
    #region Propreties
    public long QuestionId { get; set; }
    public long StudentId { get; set; }
    public string? ResponseString { get; set; }
    public bool ResponseBool { get; set; }

    #endregion


    #region Navigation Properties

    public virtual QcmQuestion? Question { get; set; }


    public virtual ICollection<QuestionSet> SelectedSets { get; set; } =
        new HashSet<QuestionSet>();
    #endregion
}
