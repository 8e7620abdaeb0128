/*
 * Rebinds the Organizations program controller here, forwarding only the factory.
 */
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.App.Modules;

public class ProgramController(Factory factory) : galneTra.Platform.Organizations.ProgramController(factory);
