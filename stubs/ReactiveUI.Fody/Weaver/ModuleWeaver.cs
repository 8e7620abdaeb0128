// Stand-in for package ReactiveUI.Fody: the weaver. Each auto-property marked [Reactive] gets a setter that stores the
// value through ReactiveUI's RaiseAndSetIfChanged, so setting it raises PropertyChanging and PropertyChanged when the
// value changes.
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;

public class ModuleWeaver : BaseModuleWeaver
{
    private const string ReactiveAttribute = "ReactiveUI.Fody.Helpers.ReactiveAttribute";

    public override IEnumerable<string> GetAssembliesForScanning()
    {
        yield return "ReactiveUI";
    }

    // The [Reactive] attributes stay on the properties, so the helpers assembly stays referenced.
    public override bool ShouldCleanReference => false;

    public override void Execute()
    {
        var raiseAndSet = ModuleDefinition.ImportReference(FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions").Methods
            .Single(m => m.Name == "RaiseAndSetIfChanged" && m.Parameters.Count == 4));

        foreach (var type in ModuleDefinition.GetTypes())
        foreach (var property in type.Properties.Where(p => p.CustomAttributes.Any(a => a.AttributeType.FullName == ReactiveAttribute)))
        {
            var field = type.Fields.FirstOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");
            if (field is null || property.SetMethod is null)
            {
                WriteError($"[Reactive] {type.FullName}.{property.Name} must be an auto-property with a setter.");
                continue;
            }

            // Inside a generic type the field and the method's type argument are those of the open instance.
            TypeReference self = type;
            FieldReference backingField = field;
            if (type.HasGenericParameters)
            {
                var instance = new GenericInstanceType(type);
                foreach (var parameter in type.GenericParameters)
                    instance.GenericArguments.Add(parameter);
                self = instance;
                backingField = new FieldReference(field.Name, field.FieldType, instance);
            }

            var call = new GenericInstanceMethod(raiseAndSet);
            call.GenericArguments.Add(self);
            call.GenericArguments.Add(property.PropertyType);

            // set { this.RaiseAndSetIfChanged(ref <Name>k__BackingField, value, "Name"); }
            var body = property.SetMethod.Body;
            body.Instructions.Clear();
            var il = body.GetILProcessor();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldflda, backingField);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldstr, property.Name);
            il.Emit(OpCodes.Call, call);
            il.Emit(OpCodes.Pop);
            il.Emit(OpCodes.Ret);
        }
    }
}
