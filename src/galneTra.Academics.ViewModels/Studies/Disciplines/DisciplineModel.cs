/*
 * Extends the discipline create form with a category label and a list of course models, and adds
 * both to the printed form, hash and equality. The list is an ObservableCollection, which raises
 * change notifications when courses are added or removed.
 */
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Disciplines.Forms;
using System.Collections.ObjectModel;
using System.Text;

#pragma warning disable S3218, CS1591

namespace galneTra.Academics.ViewModels.Studies.Disciplines;

public record DisciplineModel 
    : DisciplineCreateForm, IEquatable<DisciplineModel>
{
    private string? category;
    private ObservableCollection<CourseModel> courses;

    public string? Category { get => category; set => category = value; }
    public ObservableCollection<CourseModel> Courses { get => courses; set => courses = value; }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("DisciplineModel");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("Category = ");
        builder.Append(Category);
        builder.Append(", Courses = ");
        // Collection<T> does not override ToString, so this prints the collection's type name, not
        // the courses.
        builder.Append(Courses);
        return true;
    }

    public override int GetHashCode()
    {
        // The collection is hashed and compared by reference, so two models listing the same
        // courses in different collection instances are unequal.
        return ((base.GetHashCode() * -1521134295 
            + EqualityComparer<string?>.Default.GetHashCode(category)) * -1521134295 
            + EqualityComparer<ObservableCollection<CourseModel>>.Default.GetHashCode(courses));
    }

    public virtual bool Equals(DisciplineModel? other)
    {
        return (object)this == other || (((base.Equals((DisciplineCreateForm?)other) 
            && EqualityComparer<string?>.Default.Equals(category, other!.category)) 
            && EqualityComparer<ObservableCollection<CourseModel>>.Default.Equals(courses, other.courses)));
    }

    /// <summary>
    /// The copy shares the same collection: a course added through a with-copy also shows in the
    /// original.
    /// </summary>
    protected DisciplineModel(DisciplineModel original)
        : base(original)
    {
        category = original.category;
        courses = original.courses;
    }

    /// <summary>
    /// Category and Courses stay null until assigned.
    /// </summary>
    public DisciplineModel() { }
}
