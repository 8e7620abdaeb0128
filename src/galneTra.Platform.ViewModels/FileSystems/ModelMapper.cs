using System.Linq.Expressions;
using AutoMapper;
using galneTra.Platform.Models;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.FileSystems.Documents;
using galneTra.Platform.ViewModels.FileSystems.Documents.Forms;
using galneTra.Platform.ViewModels.Shared.Files;

#if !IDE0130
namespace galneTra.Platform.ViewModels.FileSystems;
#endif

public class ModelMapper : ModelMap
{
    public ModelMapper()
    {
        Map<DocumentDefinition, CreateDocumentDefinitionForm, UpdateDocumentDefinitionForm>()
            .Map<DocumentDefinition, DocumentDefinitionModel>(a =>
            {
            });

        Map<FileEntry, FileModel>(map =>
        {
            map.ForMember(m => m.Uri, opt => opt.MapFrom(src => src.Uri()));
        });
    }
}
