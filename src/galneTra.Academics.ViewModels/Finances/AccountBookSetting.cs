using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Finances {
  /// <summary>
  /// Represents the configuration settings and operational requirements for an account book.
  /// </summary>
  /// <remarks>Use the AccountBookSetting type to specify which additional information is required when
  /// processing or updating an account book. This can include whether bank account details or a legal profile must be
  /// supplied. These settings are typically applied when creating or modifying financial records that require
  /// compliance or verification steps.</remarks>
  public record AccountBookSetting {
    /// <summary>
    /// Gets or sets a value indicating whether a bank account is linked to the account.
    /// </summary>
    public bool                             HasBankAccount    {
      // Only a flag; nothing here requires or attaches the bank account details themselves, so any
      // requirement it signals must be enforced by the code that reads it.
      get;
      set;
    }
    /// <summary>
    /// Gets or sets a value indicating whether the entity has an associated legal profile.
    /// </summary>
    public bool                             HasLegalProfile   {
      // A plain flag with no legal profile data attached; it defaults to false, so an unset form
      // means the profile is not required.
      get;
      set;
    }
  }
}
