/*
 * Describes the host machine. Machine name, user and domain are read live from the environment on
 * each access, while the runtime framework, OS architecture and OS description are captured once
 * in the constructor. Only those captured fields count for equality and hashing. Two instances
 * made on different machines with the same runtime and OS therefore compare equal.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Indentifier;
using static System.Runtime.InteropServices.RuntimeInformation;
using static System.Environment;

namespace galneTra.Platform.Models.Settings
{
    [Setting]
    public record MachineSetting
    {
        private readonly string _framework;
        private readonly Architecture _architecture;
        private readonly string _description;

        protected virtual Type EqualityContract => typeof(MachineSetting);

        public string Name => MachineName;

        public string UserName => Environment.UserName;

        public string Domain => UserDomainName;

        /// <summary>
        /// Each read builds a new AsyncLazy that wraps a Task.Run call to
        /// MachineIdentifier.GenerateId, passing the default value of Id. Separate reads share no
        /// result, so keep one instance to reuse it.
        /// </summary>
        public AsyncLazy<string> Id =>
            new(() => Task.Run(() => new MachineIdentifier().GenerateId(default(Id))));

        public string Framework => _framework;

        public Architecture Architecture => _architecture;

        public string Description => _description;

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("MachineSetting");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Prints both live and captured members. EnsureSufficientExecutionStack throws
        /// InsufficientExecutionStackException instead of letting deeply nested printing overflow
        /// the stack.
        /// </summary>
        protected virtual bool PrintMembers(StringBuilder builder)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Name = ");
            builder.Append((object)Name);
            builder.Append(", UserName = ");
            builder.Append((object)UserName);
            builder.Append(", Domain = ");
            builder.Append((object)Domain);
            builder.Append(", Id = ");
            // Appends the AsyncLazy wrapper from a fresh read of Id, so no identifier is awaited
            // here.
            builder.Append((object)Id);
            builder.Append(", Framework = ");
            builder.Append((object)Framework);
            builder.Append(", Architecture = ");
            builder.Append(((Architecture)Architecture).ToString());
            builder.Append(", Description = ");
            builder.Append((object)Description);
            return true;
        }

        public override int GetHashCode()
        {
            return ((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_framework)) * -1521134295 + EqualityComparer<Architecture>.Default.GetHashCode(_architecture)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_description);
        }

        public virtual bool Equals(MachineSetting? other)
        {
            // Compares the runtime type first, then only the three captured fields; Name,
            // UserName, Domain and Id are ignored.
            return (object)this == other || ((object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(_framework, other._framework) && EqualityComparer<Architecture>.Default.Equals(_architecture, other._architecture) && EqualityComparer<string>.Default.Equals(_description, other._description));
        }

        protected MachineSetting(MachineSetting original)
        {
            _framework = original._framework;
            _architecture = original._architecture;
            _description = original._description;
        }

        /// <summary>
        /// Snapshots the runtime description, OS architecture and OS description once; copies made
        /// with with-expressions keep these values.
        /// </summary>
        public MachineSetting()
        {
            _framework = FrameworkDescription;
            _architecture = OSArchitecture;
            _description = OSDescription;
        }
    }
}
