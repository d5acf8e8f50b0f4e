/*
 * Collects the outcome of one or more rule compilations: the diagnostic messages plus the compiled
 * BRC stream, BRX document and assembly, each with its file path. Several results are folded into
 * one by Combine, which merges the messages and fills each missing artifact from the other result.
 * Failed and Errors both read the stored messages, but only Failed looks at warnings, and only
 * when the parameters ask for it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Compilers
{
    public class CompilerResults
    {
        /// <summary>
        /// Holds every message, warnings included. It is never null, because the constructors
        /// replace a null array with an empty one, so Any and Union here need no null check.
        /// </summary>
        private ErrorMessage[] _errors;
        private Stream _compiledBrc;
        private XmlDocument _compiledBrx;
        private Assembly _compiledAssembly;
        private string _assemblyPath;
        private string _brcPath;
        private string _brxPath;

        public CompilerResults() : this(null, null)
        {
        }

        public CompilerResults(ErrorMessage error) : this(new[] { error }, null)
        {
        }

        public CompilerResults(ErrorMessage[] errors) : this(errors, null)
        {
        }

        public CompilerResults(ErrorMessage[] errors, string[] tempFiles)
        {
            _errors = (errors == null) ? new ErrorMessage[0] : errors;
        }

        public void Combine(CompilerResults r)
        {
            // All stored messages of r are merged, warnings included.
            // Union also removes duplicates by Equals.
            if (r._errors.Any())
            {
                _errors = _errors.Union(r._errors).ToArray();
            }

            // The first artifact wins: r's stream and path are taken only when this result has no
            // stream. The path is copied together with its artifact, so the two stay paired even
            // when r's path is null.
            if (_compiledBrc == null)
            {
                _compiledBrc = r.CompiledBrc;
                _brcPath = r.PathToBrc;
            }

            if (_compiledBrx == null)
            {
                _compiledBrx = r.CompiledBrx;
                _brxPath = r.PathToBrx;
            }

            if (_compiledAssembly == null)
            {
                _compiledAssembly = r.CompiledAssembly;
                _assemblyPath = r.PathToAssembly;
            }
        }

        /// <summary>
        /// Any Error or Fatal message fails the result. Otherwise a lone warning gives false, or
        /// true when TreatWarningsAsErrors is set; options is only read in that second case.
        /// </summary>
        public bool Failed(CompilerParameters options)
        {
            bool failed = _errors.Any(p => p.Severity == ErrorMessageSeverity.Error || p.Severity == ErrorMessageSeverity.Fatal);
            if (!failed)
            {
                if (options.TreatWarningsAsErrors)
                {
                    return _errors.Any(p => p.Severity == ErrorMessageSeverity.Warning);
                }
                return false;
            }
            return true;
        }

        public Stream CompiledBrc
        {
            get
            {
                return _compiledBrc;
            }
            set
            {
                _compiledBrc = value;
            }
        }

        public Assembly CompiledAssembly
        {
            get
            {
                return _compiledAssembly;
            }
            set
            {
                _compiledAssembly = value;
            }
        }

        public XmlDocument CompiledBrx
        {
            get
            {
                return _compiledBrx;
            }
            set
            {
                _compiledBrx = value;
            }
        }

        public string PathToAssembly
        {
            get
            {
                return _assemblyPath;
            }
            set
            {
                _assemblyPath = value;
            }
        }

        public string PathToBrc
        {
            get
            {
                return _brcPath;
            }
            set
            {
                _brcPath = value;
            }
        }

        public string PathToBrx
        {
            get
            {
                return _brxPath;
            }
            set
            {
                _brxPath = value;
            }
        }

        public IEnumerable<ErrorMessage> Errors
        {
            get
            {
                // Warnings are filtered out. The query is deferred over the array held at the time
                // of this call, so a later Combine, which replaces the array, is not seen by it.
                return _errors.Where(p => p.Severity == ErrorMessageSeverity.Error || p.Severity == ErrorMessageSeverity.Fatal);
            }
        }
    }
}
