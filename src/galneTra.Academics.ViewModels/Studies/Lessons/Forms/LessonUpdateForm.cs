/*
 * Holds the editable fields of a lesson: a name, an optional description, a done flag and an
 * optional start and end. Each property wraps a private field, and the copy constructor, printing,
 * hashing and equality all use those same five values after the Model base. Derived create forms
 * and models rely on the bool from PrintMembers to decide whether to add a separator before their
 * own members.
 */
using galneTra.Platform.Standard.Models;
using System.Text;

namespace galneTra.Academics.ViewModels.Studies.Lessons.Forms;


public record LessonUpdateForm
    : Model, IEquatable<LessonUpdateForm>
{
    private string name;
    private string? description;
    private bool isDone;

    /// <summary>
    /// These are DateTime without an offset, unlike the DateTimeOffset dates in QueryFilter, so
    /// comparing the two needs an explicit conversion.
    /// </summary>
    private DateTime? startOn;
    private DateTime? endsOn;


    /// <summary>
    /// Gets or sets the name of the lesson.
    /// This property represents the name identifier for the lesson.
    /// </summary>
    public string Name { get => name; set => name = value; }

    /// <summary>
    /// Gets or sets the description of the lesson.
    /// This property represents the description identifier for the lesson.
    /// </summary>
    public string? Description { get => description; set => description = value; }

    /// <summary>
    /// Status of the lesson.
    /// </summary>
    public bool IsDone { get => isDone; set => isDone = value; }

    public DateTime? StartOn { get => startOn; set => startOn = value; }

    public DateTime? EndsOn { get => endsOn; set => endsOn = value; }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("LessonUpdateForm");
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

        builder.Append("Name = ");
        builder.Append(Name);
        builder.Append(", Description = ");
        builder.Append(Description);
        builder.Append(", IsDone = ");
        // Append(bool) writes "True" or "False", and a null StartOn or EndsOn writes nothing after
        // its label.
        builder.Append(IsDone);
        builder.Append(", StartOn = ");
        builder.Append(StartOn);
        builder.Append(", EndsOn = ");
        builder.Append(EndsOn);

        return true;
    }

    public override int GetHashCode()
    {
        // Folds base, Name, Description, IsDone, StartOn and EndsOn in that order, multiplying the
        // running value by -1521134295 before adding each member's hash.
        return ((((((base.GetHashCode() * -1521134295 
            + EqualityComparer<string>.Default.GetHashCode(Name))) * -1521134295
            + EqualityComparer<string?>.Default.GetHashCode(Description)) * -1521134295
            + EqualityComparer<bool>.Default.GetHashCode(IsDone)) * -1521134295
            + EqualityComparer<DateTime?>.Default.GetHashCode(StartOn)) * -1521134295
            + EqualityComparer<DateTime?>.Default.GetHashCode(EndsOn));
    }

    public virtual bool Equals(LessonUpdateForm? other)
    {
        // Strings compare ordinally and case-sensitively, so names "Intro" and "intro" make two
        // forms unequal; a null date and a set date also differ.
        return (object)this == other || ((((base.Equals((Model?)other) 
            && EqualityComparer<string>.Default.Equals(Name, other!.Name))
            && EqualityComparer<string?>.Default.Equals(Description, other.Description)) 
            && EqualityComparer<bool>.Default.Equals(IsDone, other.IsDone)) 
            && EqualityComparer<DateTime?>.Default.Equals(StartOn, other.StartOn)) 
            && EqualityComparer<DateTime?>.Default.Equals(EndsOn, other.EndsOn);
    }

    /// <summary>
    /// All five fields are copied; strings are immutable, so sharing their references between
    /// copies is harmless.
    /// </summary>
    protected LessonUpdateForm(LessonUpdateForm original)
        : base(original)
    {
        name = original.name;
        description = original.description;
        isDone = original.isDone;
        startOn = original.startOn;
        endsOn = original.endsOn;
    }

    public LessonUpdateForm() { }
}
