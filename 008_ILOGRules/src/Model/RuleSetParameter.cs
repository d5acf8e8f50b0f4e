/*
 * Holds the name, type and mode of a rule set parameter, fixed at construction, and bases identity
 * on the name alone. The owning model is the only mutable part, written by the parameter
 * collection when the parameter is added or removed.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using ILOG.Rules.Vocabulary.Model.Helper;

using Res = ILOG.Rules.ShellResources;

namespace ILOG.Rules.Model
{    
    [DefaultProperty("Name")]
    public class RuleSetParameter : RuleModelElement
    {
        private readonly string _name;
        private readonly string _type;
        private readonly RuleSetParameterModes _mode;

        /// <summary>
        /// Written by RuleSetParameterCollection on add and cleared on remove; GetModelImpl returns
        /// it, so a parameter reports a model only while it is attached.
        /// </summary>
        internal RuleModel _model;

        public RuleSetParameter(string name, string type, RuleSetParameterModes mode)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (type == null) 
                throw new ArgumentNullException("type");

            _name = name;
            _type = type;
            _mode = mode;
        }

        [ReadOnly(true)]
        public string Name { get { return _name; } }

        [ReadOnly(true)]
        public string Type { get { return _type; } }

        [ReadOnly(true)]
        public RuleSetParameterModes Mode { get { return _mode; } }

        protected override RuleModel GetModelImpl()
        {
            return _model;
        }

        public static bool IsNameValid(string name)
        {
            return IlrVocabularyLexicalHelper.IsQuotedVariable(name);
        }

        /// <summary>
        /// Two parameters are equal when their names match under ordinal, case-sensitive
        /// comparison, whatever their type or mode. GetHashCode hashes the same name, so the two
        /// agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            RuleSetParameter other = obj as RuleSetParameter;
            return other != null && _name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            return _name.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "'{0}': {1} [{2}]",
                _name, _type, _mode);
        }
    }
}
