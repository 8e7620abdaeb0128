/*
 * Names the two ways a proceeding step's items combine: And or Or.
 */
namespace galneTra.Academics.Models.Admissions;
public enum LogicalOperator
{
	And,
	Or
}
