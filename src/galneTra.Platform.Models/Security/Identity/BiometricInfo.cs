/*
 * Maps identity document data: a national id number, a passport number, and file references for a
 * face image, both sides of each document and three fingerprints. Each image is an optional
 * foreign key paired with a FileEntry navigation. Configure maps each pair as a one-to-one
 * relation with the key on this entity, no inverse navigation on FileEntry and restricted deletes.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Security.Identity
{
    public class BiometricInfo : RootEntity<BiometricInfo>
    {
        /// <summary>
        /// Foreign key for Face, and null when no face file is linked. Every other long? Id
        /// property below pairs with the navigation of the same name in the same way.
        /// </summary>
        public long? FaceId { get; set; }

        public string? NationalIdNumber { get; set; }
        public long? NationalIdRectoId { get; set; }
        public long? NationalIdVersoId { get; set; }

        public string? PassportNumber { get; set; }
        public long? PassportRectoId { get; set; }
        public long? PassportVersoId { get; set; }

        public long? FingerPrintLeftId { get; set; }
        public long? FingerPrintRightId { get; set; }
        public long? FingerPrintThumbsId { get; set; }

        /// <summary>
        /// Navigations are virtual, which lets EF Core's lazy-loading proxies override them if that
        /// feature is enabled.
        /// </summary>
        public virtual FileEntry? Face { get; set; }

        public virtual FileEntry? NationalIdRecto { get; set; }
        public virtual FileEntry? NationalIdVerso { get; set; }

        public virtual FileEntry? PassportRecto { get; set; }
        public virtual FileEntry? PassportVerso { get; set; }

        public virtual FileEntry? FingerPrintLeft { get; set; }
        public virtual FileEntry? FingerPrintRight { get; set; }
        public virtual FileEntry? FingerPrintThumbs { get; set; }


        public override void Configure(EntityTypeBuilder<BiometricInfo> builder)
        {
            // Because the relation is one-to-one, EF Core gives FaceId a unique index, so one
            // FileEntry can be the face of at most one record. Restrict blocks deleting a
            // FileEntry while a record still points to it.
            builder.HasOne<FileEntry>(e => e.Face)
                .WithOne()
                .HasForeignKey<BiometricInfo>(e => e.FaceId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Restrict);

            // The front and back of the national id use separate columns. Each gets its own unique
            // index, so one file cannot serve as the front for two records.
            builder.HasOne<FileEntry>(e => e.NationalIdRecto)
                .WithOne()
                .HasForeignKey<BiometricInfo>(e => e.NationalIdRectoId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne<FileEntry>(e => e.NationalIdVerso)
                .WithOne()
                .HasForeignKey<BiometricInfo>(e => e.NationalIdVersoId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Restrict);

            // Configured like the national id sides. The passport number itself is a plain string
            // with no relation.
            builder.HasOne<FileEntry>(e => e.PassportRecto)
                .WithOne()
                .HasForeignKey<BiometricInfo>(e => e.PassportRectoId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne<FileEntry>(e => e.PassportVerso)
                .WithOne()
                .HasForeignKey<BiometricInfo>(e => e.PassportVersoId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Restrict);

            // The three fingerprint slots follow the same optional, restricted, one-to-one pattern
            // as the document images.
            builder.HasOne<FileEntry>(e => e.FingerPrintLeft)
                .WithOne()
                .HasForeignKey<BiometricInfo>(e => e.FingerPrintLeftId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne<FileEntry>(e => e.FingerPrintRight)
                .WithOne()
                .HasForeignKey<BiometricInfo>(e => e.FingerPrintRightId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne<FileEntry>(e => e.FingerPrintThumbs)
                .WithOne()
                .HasForeignKey<BiometricInfo>(e => e.FingerPrintThumbsId)
                .IsRequired(false)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}
