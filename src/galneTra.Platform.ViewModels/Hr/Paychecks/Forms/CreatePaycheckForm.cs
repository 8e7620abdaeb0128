/*
 * Extends the paycheck update fields with the values needed only when creating a paycheck: the
 * staff member, an optional payment and the salary lines. These three are plain auto-properties,
 * so they bypass the inherited Model Get/Set storage.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Polymorphism;
using galneTra.Platform.ViewModels.Hr.Salaries.Forms;
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Hr.Paychecks.Forms;

public record CreatePaycheckForm : UpdatePaycheckForm
{    
    public Id StaffId { get; set; }

    /// <summary>
    /// When the payment is completed, several charges will be created and 
    /// will reference this one
    /// </summary>
    public Id? PaymentId { get; set; }

    /// <summary>
    /// Different types of payment
    /// Payment can be based on different calulaticon types
    /// </summary>
    public ObservableCollection<CreateSalaryForm> Salaries { get; set; } = new ObservableCollection<CreateSalaryForm>();

}
