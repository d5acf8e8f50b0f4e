using System;
using System.Collections;
using ILOG.Rules.Collections;

namespace ILOG.Rules.Model {
	/// <summary>
	/// Represents a rule package.
	/// </summary>
	/// <threadsafety static="true" instance="false"/>
	public class RulePackage : RuleModelElement, IRuleArtifactContainer {
		private string _fullName;
		private RulePackage _parent;
		private bool _initDone;
		private RuleArtifactCollection _rules;
		private RulePackageCollection _packages;

		/// <param name="fullName">
		///    The package name.
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		/// If fullName is null.
		/// </exception>
		public RulePackage(string fullName) {
			if (fullName == null)
				throw new ArgumentNullException("fullName");
			_fullName = fullName;
		}

		/// <inheritdoc/>
		protected override RuleModel GetModelImpl() {
			// A package without a parent has no model, so Model is null for a root unless a
			// subclass overrides this.
			if (_parent == null)
				return null;
			return _parent.Model;
		}

		/// <summary>
		/// Gets the parent package of the current rule package.
		/// </summary>
		public RulePackage Parent {
			get { return _parent; }
		}

		internal void SetParent(RulePackage parent) {
			_parent = parent;
		}

		/// <summary>
		/// Gets the package name.
		/// </summary>
		/// <remarks>
		/// Unlike FullName, the value of this property does not include
		/// the complete hierarchy.
		/// </remarks>
		public String Name {
			get {
				// Text after the last dot: "a.b.c" gives "c"; a name with no dot is returned
				// whole.
				int nsLastIndex = this._fullName.LastIndexOf(".");
				if (nsLastIndex == -1)
					return this._fullName;
				return this._fullName.Substring(nsLastIndex + 1);
			}
		}

		/// <summary>
		/// Gets the complete package name, including the hierarchy.
		/// </summary>
		public String FullName {
			get { return this._fullName; }
		}

		/// <summary>
		/// Returns an enumerator on rules of this package.
		/// </summary>
		/// <param name="childPackages"></param>
		/// <returns></returns>
		public IEnumerator SelectRules(bool childPackages) {
			if (!childPackages)
				return this.Rules.GetEnumerator();
			return new RulesEnumerator(this);
		}

		///<summary>
		///Generate a unique artifact name.
		///</summary>
		///<param name="baseName">the orginal artifact name. if null, us default base name.</param>
		///<param name="keepBaseName">keep the orginal artifact except conflict.</param>
		///<returns></returns>
		public string GenerateUniqueRuleName(string baseName, bool keepBaseName) {
			string template;
			if (baseName == null) {
				baseName = ShellResources.GetString("RuleModel.NewRuleName");
				template = ShellResources.GetString("RuleModel.NewRuleName.Generated");
			}
			else {
				// Generated names follow "<base> {0}"; with keepBaseName false, the bare base name
				// is never returned as is.
				template = baseName + " {0}";
				if (!keepBaseName) {
					baseName = null;
				}
			}
			return RuleModelHelper.GenerateUniqueRuleName(this, baseName, template);
		}

		/// <summary>
		/// Gets whether the specified package is a child of this package.
		/// </summary>
		public bool IsChild(RulePackage package) {
			return IsChild(package.FullName);
		}

		/// <summary>
		/// Gets whether the specified package name is a child of this package.
		/// </summary>
		public bool IsChild(String fullName) {
			// A package with an empty full name contains every name. Otherwise a dot must follow
			// the prefix, so for "a.b", "a.b.c" is a child but "a.bc" and "a.b" are not.
			return FullName.Length == 0
				||
				fullName.StartsWith(FullName)
				&&
				fullName.Length > FullName.Length
				&&
				fullName[FullName.Length] == '.';
		}

		internal string GetParentName() {
			int nsLastIndex = this.FullName.LastIndexOf(".");
			if (nsLastIndex == -1)
				return null;
			return this.FullName.Substring(0, nsLastIndex);
		}

		/// <summary>
		/// Gets the list of packages defined in this package.
		/// </summary>
		public RulePackageCollection Packages {
			get {
				// Packages and Rules are created lazily on first use, so overrides of Initialize
				// run then, not in the constructor.
				if (!_initDone) {
					Initialize();
					_initDone = true;
				}
				return _packages;
			}
		}

		/// <summary>
		/// Gets the list of all rules defined in this package.
		/// </summary>
		public RuleArtifactCollection Rules {
			get {
				if (!_initDone) {
					Initialize();
					_initDone = true;
				}
				return _rules;
			}
		}

		/// <summary>
		/// Clear all the elements.
		/// </summary>
		public virtual void Clear() {
			// Sub-packages are cleared depth first before this package's own lists are emptied.
			foreach (RulePackage package in this.Packages) {
				package.Clear();
			}
			this.Packages.Clear();
			this.Rules.Clear();
		}

		/// <summary>
		/// Initialize the lists of packages and rules.
		/// </summary>
		protected virtual void Initialize() {
			_rules = new RuleArtifactCollection(this);
			_packages = new RulePackageCollection(this);
		}

		/// <summary>
		/// The rule is attached before the model is told, so handlers see the rule's package
		/// already set; removal does the reverse.
		/// </summary>
		void IRuleArtifactContainer.OnRuleArtifactAdded(RuleArtifact rule) {
			rule.SetPackage(this);
			RuleModel model = this.Model;
			if (model != null)
				model.OnElementAdded(rule);
		}

		void IRuleArtifactContainer.OnRuleArtifactRemoved(RuleArtifact rule) {
			RuleModel model = this.Model;
			if (model != null)
				model.OnElementRemoved(rule);
			rule.SetPackage(null);
		}

		private class RulesEnumerator : TreeEnumerator {
			public RulesEnumerator(RulePackage package)
				: base(package, true) {
			}

			/// <summary>
			/// Each package yields its rules first and then its sub-packages; non-package nodes
			/// have no children.
			/// </summary>
			protected override IEnumerator GetChildren(object parent) {
				RulePackage package = parent as RulePackage;
				if (package != null)
					return new CompositeEnumerator(
							package.Rules.GetEnumerator(),
							package.Packages.GetEnumerator()
						);
				return null;
			}
		}
	}
}
