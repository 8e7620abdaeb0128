/*
 * Lays out the contact block of a school as one column: the organisation name in large semibold
 * type, then the academy, street, a city-and-country line, email and phone, one item each.
 */
using QuestPDF.Infrastructure;
using QuestPDF.Fluent;
using galneTra.Academics.ViewModels.Schools.Forms;

namespace galneTra.Academics.Reporting.Shared.Components;

public class SchoolComponent(SchoolModel school) : PdfComponent
{
    private readonly SchoolModel _school = school;
   public override void Compose(IContainer container)
   {
      container.Column(ComposeDetails);
      void ComposeDetails(ColumnDescriptor column)
      {
         column.Item().Text(_school?.Organization?.Name).FontSize(18).SemiBold();
         column.Item().Text(text =>
         {
            text.Span(_school?.Academy);
         });

         column.Item().Text(text =>
         {
            text.Span(_school?.Organization.Address?.Street);
         });
         // City falls back to State only when City is null, not when it is an empty string. With
         // City null, State "Ontario" and Country "Canada" the line reads "Ontario, Canada".
         column.Item().Text($"{_school?.Organization.Address?.City ?? _school?.Organization.Address?.State}, {_school?.Organization.Address?.Country}");
         column.Item().Text(text =>
         {
            text.Span(_school?.Organization.Address?.Email);
         });
         column.Item().Text(text =>
         {
            text.Span(_school?.Organization.Address?.Phone);
         });
      }
   }
}
