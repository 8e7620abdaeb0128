/*
 * Rebinds the Data library's controller here, forwarding only the factory.
 */
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.App.Modules;

public class DataController(Factory factory) : galneTra.Data.DataController(factory);
