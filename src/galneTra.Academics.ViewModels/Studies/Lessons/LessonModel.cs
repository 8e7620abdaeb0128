/*
 * Extends the lesson create form with a display color and an observable chapter list, and marks
 * the record with name, description and date-range interfaces for which it adds no members of its
 * own. A new model starts with the color "LightSeaGreen" and an empty chapter collection.
 * Printing, hashing and equality chain through the create and update forms before adding color and
 * chapters.
 */
#pragma warning disable CS1591
using galneTra.Academics.ViewModels.Studies.Lessons.Forms;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.Collections.ObjectModel;
using System.Text;

namespace galneTra.Academics.ViewModels.Studies.Lessons;

public record LessonModel
    : LessonCreateForm, IHaveName, IHaveDescription, IDateRange<DateTime?>,
      IHaveStartOn<DateTime?>, IHaveEndsOn<DateTime?>, IEquatable<LessonModel>
{
    private string color;
    private ObservableCollection<ChapterModel> chapters;

    public string Color { get => color; set => color = value; }

    public ObservableCollection<ChapterModel> Chapters { get => chapters; set => chapters = value; }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("LessonModel");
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

        builder.Append("Color = ");
        builder.Append(Color);
        builder.Append(", Chapters = ");
        // Prints the collection's type name, since Collection<T> does not override ToString.
        builder.Append(Chapters);
        return true;
    }

    public override int GetHashCode()
    {
        // Chapters are hashed and compared by reference, so the same chapters in a new collection
        // change both hash and equality.
        return ((base.GetHashCode() * -1521134295
            + EqualityComparer<string?>.Default.GetHashCode(color)) * -1521134295
            + EqualityComparer<ObservableCollection<ChapterModel>?>.Default.GetHashCode(chapters));
    }

    public virtual bool Equals(LessonModel? other)
    {
        return (object)this == other || (((base.Equals((LessonCreateForm?)other)
            && EqualityComparer<string?>.Default.Equals(color, other!.color))
            && EqualityComparer<ObservableCollection<ChapterModel>?>.Default.Equals(chapters, other.chapters)));
    }

    protected LessonModel(LessonModel original)
        : base(original)
    {
        // A with-copy shares the chapter collection, so edits through either copy show in both.
        color = original.color;
        chapters = original.chapters;
    }

    public LessonModel()
    {
        // Defaults apply only through this constructor; the copy constructor takes the original's
        // values instead.
        color = "LightSeaGreen";
        // The collection expression builds a new empty ObservableCollection for each model, so
        // instances never share a default list.
        chapters = [];
    }
}
