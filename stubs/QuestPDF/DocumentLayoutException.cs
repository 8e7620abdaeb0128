// Stand-in for the QuestPDF package: thrown when content cannot be placed even on an empty page.
namespace QuestPDF.Drawing.Exceptions;

public class DocumentLayoutException(string message) : Exception(message);
