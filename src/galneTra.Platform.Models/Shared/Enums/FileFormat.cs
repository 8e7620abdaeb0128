/*
 * Lists file formats and attaches three fixed texts to each through Display. Name is a readable
 * label, ShortName the file extension without a dot, and GroupName the MIME content type.
 */
namespace galneTra.Platform.Models.Shared.Enums
{
    public enum FileFormat
    {
        /// <summary>
        /// Markdown is first and so 0, the unset value; no entry sets ResourceType, so these texts
        /// never change with culture.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name ="Markdown file", ShortName ="md", GroupName ="text/markdown")]
        Markdown,
        [System.ComponentModel.DataAnnotations.Display(Name = "PDF file", ShortName = "pdf", GroupName = "application/pdf")]
        Pdf,
        [System.ComponentModel.DataAnnotations.Display(Name = "Doc file", ShortName = "doc", GroupName = "application/msword")]
        Doc,
        [System.ComponentModel.DataAnnotations.Display(Name = "Docx file", ShortName = "docx", GroupName = "application/vnd.openxmlformats-officedocument.wordprocessingml.document")]
        Docx,
        [System.ComponentModel.DataAnnotations.Display(Name = "Xls file", ShortName = "xls", GroupName ="application/vnd.ms-excel" )]
        Xls,
        [System.ComponentModel.DataAnnotations.Display(Name = "Xlsx file", ShortName = "xlsx", GroupName = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")]
        Xlsx,
        [System.ComponentModel.DataAnnotations.Display(Name = "Ppt file", ShortName = "ppt", GroupName = "application/vnd.ms-powerpoint")]
        Ppt,
        [System.ComponentModel.DataAnnotations.Display(Name = "Pptx file", ShortName = "pptx", GroupName = "application/vnd.openxmlformats-officedocument.presentationml.presentation")]
        Pptx,
        /// <summary>
        /// Jpg, Jpeg and Jfif share the image/jpeg content type, so looking a format up by content type
        /// finds three members and must pick one.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Jpg file", ShortName = "jpg", GroupName = "image/jpeg")]
        Jpg,
        [System.ComponentModel.DataAnnotations.Display(Name = "Jpeg file", ShortName = "jpeg", GroupName = "image/jpeg")]
        Jpeg,
        [System.ComponentModel.DataAnnotations.Display(Name = "Png file", ShortName = "png", GroupName = "image/png")]
        Png,
        [System.ComponentModel.DataAnnotations.Display(Name = "Jfif file", ShortName = "Jfif", GroupName = "image/jpeg")]
        Jfif,        
    }
}
