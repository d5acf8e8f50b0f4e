/*
 * Describes one condition of a rule query (a property name, an operator and an operand), evaluates
 * it against a rule's properties, writes it to and reads it from XML, and lists the operators a
 * property's type allows. An optional IRuleQueryContext supplies the property descriptor, the
 * property value and string conversions; without a context, Evaluate returns false and the display
 * and persisted texts come out empty. Operators are nested ConditionOperator subclasses that the
 * private Operators factory builds fresh on each call, picked by the property's converter and
 * type. Writing stores the operator's Name, and reading matches that name against the operators
 * available for the property, so the context has to be in place before FromXml runs.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using ILOG.Rules.Model;

namespace ILOG.Rules.Query
{
    /// <summary>
    /// Represents a criteria for a rule query.
    /// </summary>
    public class RuleQueryCriteria
    {
        /// <summary>
        /// May be null; PropertyDisplayName, ValueText, ValueDisplayText and Evaluate all check it
        /// and fall back to an empty string or false.
        /// </summary>
        private IRuleQueryContext _context;
        private string _propertyName;
        /// <summary>
        /// Holds an operator from the Operators factory, or null when none was given or FromXml
        /// could not resolve one.
        /// </summary>
        private ConditionOperator _condition;
        /// <summary>
        /// The right-hand operand; unary operators ignore it, and FromXml leaves it null when the
        /// text cannot be converted.
        /// </summary>
        private object _value;

        /// <summary>
        /// Chains to the main constructor first so that _context is set before FromXml asks it for
        /// the property descriptor; otherwise the condition and operand could not be resolved.
        /// </summary>
        internal RuleQueryCriteria(IRuleQueryContext context, XmlElement elt)
            : this(context, null, null, null)
        {
            // May throw ArgumentException when the element is not a Criteria element in the rule
            // query namespace.
            FromXml(elt);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleQueryCriteria"/> class.
        /// </summary>
        /// <param name="propertyName">
        /// The name of the rule property used in the query criteria.
        /// </param>
        /// <param name="condition">
        /// The operator used for comparing the rule property value with a condition operand.
        /// </param>
        /// <param name="operand">
        /// The value to be used on the right side of the query condition.
        /// </param>
        public RuleQueryCriteria(string propertyName, ConditionOperator condition, object operand)
            : this(null, propertyName, condition, operand)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleQueryCriteria"/> class.
        /// </summary>
        /// <param name="context">
        /// Context object to be used for obtaining the property values and converting the value to string if needed.
        /// </param>
        /// <param name="propertyName">
        /// The name of the rule property used in the query criteria.
        /// </param>
        /// <param name="condition">
        /// The operator used for comparing the rule property value with a condition operand.
        /// </param>
        /// <param name="operand">
        /// The value to be used on the right side of the query condition.
        /// </param>
        public RuleQueryCriteria(IRuleQueryContext context, string propertyName, ConditionOperator condition, object operand)
        {
            _context = context;
            _propertyName = propertyName;
            _condition = condition;
            _value = operand;
        }

        /// <summary>
        /// Gets or sets the criteria's property name.
        /// </summary>
        /// <value>The property name.</value>
        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }

        /// <summary>
        /// Gets the display name of the criteria's property.
        /// </summary>
        public string PropertyDisplayName
        {
            get
            {
                // The context resolves the display name from this whole criteria object, not just
                // from the property name.
                return _context == null ? string.Empty : _context.GetPropertyDisplayName(this);
            }
        }

        /// <summary>
        /// Gets or sets the context the query criteria is associated with.
        /// </summary>
        /// <value>
        /// The context the query criteria is associated with.
        /// </value>
        public IRuleQueryContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// Gets or sets the criteria's operator.
        /// </summary>
        /// <value>The operator that is used for comparing the property value and the operand.</value>
        public ConditionOperator Condition
        {
            get { return _condition; }
            set { _condition = value; }
        }

        /// <summary>
        /// Gets or sets the criteria's operand that is used in the evaluation.
        /// </summary>
        /// <value>The value that is used on the right side of the query condition.</value>
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Operand text in the invariant culture, used when persisting, so it matches the
        /// ConvertFromInvariantString call that FromXml uses to read it back.
        /// </summary>
        private string ValueText
        {
            get
            {
                return _context == null ? string.Empty :
                    _context.ConvertToString(this, System.Globalization.CultureInfo.InvariantCulture, _value);
            }
        }

        /// <summary>
        /// Operand text in the current UI culture, used only by ToString for display.
        /// </summary>
        private string ValueDisplayText
        {
            get
            {
                return _context == null ? string.Empty :
                    _context.ConvertToString(this, System.Globalization.CultureInfo.CurrentUICulture, _value);
            }
        }

        /// <summary>
        /// Evaluates the specified rule property with regard to this criteria.
        /// </summary>
        /// <param name="ruleProperties">The rule properties to evaluate.</param>
        /// <returns>True if the rule properties evaluates to this criteria; otherwise, false.</returns>
        public bool Evaluate(RuleProperties ruleProperties)
        {
            // A missing name, operator or context makes the criteria match nothing instead of
            // throwing.
            if (_propertyName == null || _condition == null || _context == null)
            {
                return false;
            }
            // The rule's actual value goes to the operator as the left operand and the stored
            // operand as the right one; for example, with a ComparisonOperator for MoreThan, a
            // property value 5 and operand 3 give true.
            object value = _context.GetPropertyValue(this, ruleProperties);
            return _condition.Evaluate(value, _value);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> displaying this criterion.
        /// </summary>
        /// <returns>A string representation of this criterion.</returns>
        public override string ToString()
        {
            // Tab-separated display line built from localized texts; it reads
            // _condition.DisplayName directly, so an operator must already be set.
            return string.Format("{0}\t\t{1}\t\t{2}", PropertyDisplayName, _condition.DisplayName, ValueDisplayText);
        }

        /// <summary>
        /// Serialize this instance to XML.
        /// </summary>
        /// <param name="xmlDoc">The XML document.</param>
        /// <returns>An XML representation of this condition.</returns>
        public XmlElement ToXml(XmlDocument xmlDoc)
        {
            // Uses the same element name and namespace that FromXml checks, so the output can be
            // read back.
            XmlElement node = xmlDoc.CreateElement("brq", "Criteria", "http://schemas.ilog.com/Rules/1.1/RuleQuery");
            XmlAttribute attr = xmlDoc.CreateAttribute("PropertyName");
            attr.Value = this.PropertyName;
            node.Attributes.Append(attr);
            attr = xmlDoc.CreateAttribute("Condition");
            // The operator's Name is stored rather than its display name, so the stored value does
            // not depend on the UI language; for example, a negated Contains is stored as
            // NotContains.
            attr.Value = this.Condition.Name;
            node.Attributes.Append(attr);
            // Unary operators, such as the date ranges and Empty, take no operand, so no Operand
            // attribute is written and FromXml then leaves _value null.
            if (!Condition.IsUnary)
            {
                attr = xmlDoc.CreateAttribute("Operand");
                attr.Value = ValueText;
                node.Attributes.Append(attr);
            }
            return node;
        }

        /// <summary>
        /// Fills this instance from the specified XML element.
        /// </summary>
        /// <param name="elt">The XML element.</param>
        public void FromXml(XmlElement elt)
        {
            // Both the local name and the namespace must match; a prefix other than brq is
            // accepted as long as the namespace is the same.
            if (elt.LocalName != "Criteria" || elt.NamespaceURI != "http://schemas.ilog.com/Rules/1.1/RuleQuery")
            {
                throw new ArgumentException("Not a valid RuleQueryCriteria element");
            }
            // Clears all three fields first so that nothing from an earlier state survives when an
            // attribute is missing.
            _propertyName = null;
            _condition = null;
            _value = null;
            XmlAttribute attr = elt.Attributes["PropertyName"];
            if (attr != null)
            {
                _propertyName = attr.InnerText;
            }
            attr = elt.Attributes["Condition"];
            // The descriptor is needed both to pick the operator list and to convert the operand,
            // so without a context only the property name is restored.
            PropertyDescriptor propDesc = _context == null ? null : _context.GetProperty(this);
            if (propDesc != null && attr != null)
            {
                // Returns null when the stored name is not among the operators for the property's
                // current type, which leaves the criteria without an operator.
                _condition = GetOperator(propDesc, attr.InnerText);
            }
            attr = elt.Attributes["Operand"];
            if (propDesc != null && attr != null)
            {
                try
                {
                    // Any conversion error is swallowed, and _value stays null.
                    _value = propDesc.Converter.ConvertFromInvariantString(attr.InnerText);
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns the criteria operator whose name is the specified.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="operatorName"></param>
        /// <returns></returns>
        public static ConditionOperator GetOperator(PropertyDescriptor property, string operatorName)
        {
            // Builds a new operator list on each call, so the operator returned is a new instance
            // and not a shared one.
            ICollection allOperators = GetAvailableOperators(property);
            foreach (ConditionOperator op in allOperators)
            {
                // String.Equals here is an ordinal, case-sensitive match against Name, such as
                // "MoreThan" or "NotIs", never against the localized DisplayName.
                if (op.Name.Equals(operatorName))
                {
                    return op;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a collection of condition operators that are available for the specified property.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public static ICollection GetAvailableOperators(PropertyDescriptor property)
        {
            // Tested before the type checks, so a property whose converter offers standard values
            // gets only Is and IsNot, even when its type is string or numeric.
            bool isStdVal = property.Converter.GetStandardValuesSupported();
            Type type = property.PropertyType;

            if (isStdVal)
            {
                return Operators.GetObjectOperators();

            }
            else if (type == typeof(string))
            {
                return Operators.GetStringOperators();

            }
            else if (IsNumericType(type))
            {
                // Only the types listed in IsNumericType reach this branch; other value types fall
                // through to the later branches.
                return Operators.GetNumericOperators();

            }
            else if (type == typeof(DateTime))
            {
                return Operators.GetDateOperators();

            }
            else if (type.IsArray)
            {
                // Any array type gets whole-array and containment operators, whatever its element
                // type.
                return Operators.GetArrayOperators();

            }
            else
            {
                // The fallback for all other types is plain equality and its negation.
                return Operators.GetObjectOperators();
            }
        }

        /// <summary>
        /// Returns whether or not the specified type is one of the .NET numeric types .
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsNumericType(Type type)
        {
            // Exact type matches only, so derived or nullable forms of these types do not count.
            return type == typeof(short) || type == typeof(ushort)
                     || type == typeof(int) || type == typeof(uint)
                     || type == typeof(long) || type == typeof(ulong)
                     || type == typeof(float) || type == typeof(decimal)
                     || type == typeof(double);
        }

        /// <summary>
        /// Condition operators to be used in the evaluation of a criteria.
        /// </summary>
        public abstract class ConditionOperator
        {
            /// <summary>
            /// Starts empty and is filled from resources by the factory; ToString returns it
            /// unchanged.
            /// </summary>
            private string _displayName = string.Empty;

            /// <summary>
            /// Getter/setter for a localized name of the operator when displayed in the UI.
            /// </summary>
            public string DisplayName
            {
                get { return _displayName; }
                set { _displayName = value; }
            }

            /// <summary>
            /// Performs evalualation.
            /// </summary>
            /// <param name="obj1"></param>
            /// <param name="obj2"> </param>
            /// <returns></returns>
            public abstract bool Evaluate(object obj1, object obj2);

            /// <summary>
            /// Returns the display name of the operator.
            /// </summary>
            public override string ToString()
            {
                return _displayName;
            }

            /// <summary>
            /// Returns whether or not this operator does without an operand.
            /// </summary>
            /// <remarks>
            /// The operand is the value to be used on the right hand side of the conditional operator.
            /// </remarks>
            public abstract bool IsUnary { get; }

            /// <summary>
            /// Gets the operator's name.
            /// </summary>
            /// <remarks>
            /// The name is used for persisting the operator.
            /// </remarks>
            public abstract string Name { get; }

            public override bool Equals(object obj)
            {
                // Two operators of the same concrete class compare equal; subclasses that carry a
                // comparison kind or a wrapped operator also compare that state.
                return obj.GetType() == this.GetType();
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Factory for the operator sets of each property kind; each method creates new operator
        /// instances and looks up their display names through ShellResources each time it is
        /// called.
        /// </summary>
        private class Operators
        {
            public static ICollection GetObjectOperators()
            {
                ConditionOperator isOperator = new ObjIsOperator();
                isOperator.DisplayName = ShellResources.GetString("RuleQueryOperator.Is");
                ConditionOperator isNotOperator = new NotOperator(isOperator);
                isNotOperator.DisplayName = ShellResources.GetString("RuleQueryOperator.IsNot");
                // An IsNot is an Is wrapped in NotOperator, so its persisted Name becomes "NotIs".
                return new ConditionOperator[] { isOperator, isNotOperator };
            }

            public static ICollection GetArrayOperators()
            {
                ConditionOperator isOperator = new ArrayIsOperator();
                isOperator.DisplayName = ShellResources.GetString("RuleQueryOperator.Is");
                ConditionOperator isNotOperator = new NotOperator(isOperator);
                isNotOperator.DisplayName = ShellResources.GetString("RuleQueryOperator.IsNot");
                ConditionOperator containsOperator = new ArrayContainsOperator();
                containsOperator.DisplayName = ShellResources.GetString("RuleQueryOperator.Contains");
                ConditionOperator doesNotContainOperator = new NotOperator(containsOperator);
                doesNotContainOperator.DisplayName = ShellResources.GetString("RuleQueryOperator.DoesNotContain");
                // Is/IsNot compare whole arrays, while Contains/DoesNotContain test whether every
                // element of the operand is found in the property value.
                return new ConditionOperator[] { isOperator, isNotOperator, containsOperator, doesNotContainOperator };
            }

            public static ICollection GetStringOperators()
            {
                ArrayList list = new ArrayList();
                // String properties get Is and IsNot first, followed by three positive/negated
                // pairs: Contains, Empty and StartsWith.
                list.AddRange(GetObjectOperators());

                ConditionOperator operat = new StrContainsOperator();
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.Contains");
                list.Add(operat);
                operat = new NotOperator(operat);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.DoesNotContain");
                list.Add(operat);
                // The Empty pair is unary, so criteria that use it store no operand.
                operat = new StrIsEmptyOperator();
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.IsEmpty");
                list.Add(operat);
                operat = new NotOperator(operat);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.IsNotEmpty");
                list.Add(operat);
                operat = new StrStartsWithOperator();
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.StartsWith");
                list.Add(operat);
                operat = new NotOperator(operat);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.DoesNotStartWith");
                list.Add(operat);
                return list;
            }

            public static ICollection GetNumericOperators()
            {
                ArrayList list = new ArrayList();

                // Numeric properties get six operators; only Equals has a negated form, since the
                // ordering operators already cover the other cases.
                ConditionOperator operat = new ComparisonOperator(Comparison.Equal);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.Equals");
                list.Add(operat);
                operat = new NotOperator(operat);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.DoesNotEqual");
                list.Add(operat);
                operat = new ComparisonOperator(Comparison.MoreThan);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.IsMoreThan");
                list.Add(operat);
                operat = new ComparisonOperator(Comparison.AtLeast);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.IsAtLeast");
                list.Add(operat);
                operat = new ComparisonOperator(Comparison.LessThan);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.IsLessThan");
                list.Add(operat);
                operat = new ComparisonOperator(Comparison.AtMost);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.IsAtMost");
                list.Add(operat);

                return list;
            }

            public static ICollection GetDateOperators()
            {
                ArrayList list = new ArrayList();

                // The first eleven date operators are unary ranges measured from the clock at
                // evaluation time, so the same criteria can match different rules on different
                // days.
                ConditionOperator operat = new DateComparisonOperator(DateComparison.Yesterday);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.Yesterday");
                list.Add(operat);
                operat = new DateComparisonOperator(DateComparison.Today);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.Today");
                list.Add(operat);
                operat = new DateComparisonOperator(DateComparison.Tomorrow);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.Tomorrow");
                list.Add(operat);
                operat = new DateComparisonOperator(DateComparison.LastSevenDays);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.LastSevenDays");
                list.Add(operat);
                operat = new DateComparisonOperator(DateComparison.NextSevenDays);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.NextSevenDays");
                list.Add(operat);
                operat = new DateComparisonOperator(DateComparison.LastWeek);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.LastWeek");
                list.Add(operat);
                operat = new DateComparisonOperator(DateComparison.ThisWeek);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.ThisWeek");
                list.Add(operat);
                operat = new DateComparisonOperator(DateComparison.NextWeek);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.NextWeek");
                list.Add(operat);
                operat = new DateComparisonOperator(DateComparison.LastMonth);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.LastMonth");
                list.Add(operat);
                operat = new DateComparisonOperator(DateComparison.ThisMonth);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.ThisMonth");
                list.Add(operat);
                operat = new DateComparisonOperator(DateComparison.NextMonth);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.NextMonth");
                list.Add(operat);

                // Reuses the numeric Equal, AtLeast and AtMost comparisons under date display
                // names; their Names are the same as the numeric ones, which is fine because the
                // set is picked from the property type at load time.
                operat = new ComparisonOperator(Comparison.Equal);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.On");
                list.Add(operat);
                operat = new ComparisonOperator(Comparison.AtLeast);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.OnOrAfter");
                list.Add(operat);
                operat = new ComparisonOperator(Comparison.AtMost);
                operat.DisplayName = ShellResources.GetString("RuleQueryOperator.OnOrBefore");
                list.Add(operat);

                return list;
            }

            /// <summary>
            /// The member names become the persisted operator names through Enum.ToString, so
            /// renaming a member changes the stored XML.
            /// </summary>
            private enum Comparison
            {
                Equal,
                LessThan,
                AtMost,
                MoreThan,
                AtLeast
            }

            private class ComparisonOperator : ConditionOperator
            {
                private Comparison _comparison;

                public ComparisonOperator(Comparison comp)
                {
                    _comparison = comp;
                }

                public override bool Evaluate(object obj1, object obj2)
                {
                    // A null on either side never matches, whichever comparison is used.
                    if (obj1 == null || obj2 == null)
                    {
                        return false;
                    }
                    IComparable icomp1 = obj1 as IComparable;
                    // Relies on the property value's own CompareTo; a built-in type like Int32
                    // throws ArgumentException when the operand is of a different type, so the
                    // operand is expected to be of the property's type.
                    int comp = icomp1.CompareTo(obj2 as IComparable);
                    switch (_comparison)
                    {
                        case Comparison.LessThan:
                            return comp < 0;
                        case Comparison.AtMost:
                            return comp <= 0;
                        case Comparison.MoreThan:
                            return comp > 0;
                        case Comparison.AtLeast:
                            return comp >= 0;
                        // Equal falls through to the default branch and needs an exact CompareTo
                        // of zero; for DateTime values used by the On operator, this includes the
                        // time of day.
                        default:
                            return comp == 0;
                    }
                }

                public override bool IsUnary
                {
                    get { return false; }
                }

                public override bool Equals(object obj)
                {
                    return base.Equals(obj) && (((ComparisonOperator)obj)._comparison == _comparison);
                }

                public override int GetHashCode()
                {
                    return _comparison.GetHashCode();
                }

                public override string Name
                {
                    get { return _comparison.ToString(); }
                }
            }

            /// <summary>
            /// As with Comparison, these names are written to XML as the operator Name.
            /// </summary>
            private enum DateComparison
            {
                Yesterday,
                Today,
                Tomorrow,
                LastSevenDays,
                NextSevenDays,
                LastWeek,
                ThisWeek,
                NextWeek,
                LastMonth,
                ThisMonth,
                NextMonth
            }

            private class DateComparisonOperator : ConditionOperator
            {
                private DateComparison _comparison = DateComparison.Today;

                public DateComparisonOperator(DateComparison comp)
                {
                    _comparison = comp;
                }

                public override bool Evaluate(object obj1, object obj2)
                {
                    // Only the property value is examined; obj2 is ignored because every date
                    // range is unary.
                    if (obj1 == null)
                    {
                        return false;
                    }
                    // Local time, read once, so all bounds in one evaluation share the same
                    // instant.
                    DateTime now = DateTime.Now;
                    // Cast directly, so a non-DateTime property value throws InvalidCastException.
                    DateTime value = (DateTime)obj1;
                    switch (_comparison)
                    {
                        case DateComparison.Yesterday:
                            {
                                DateTime yesterday = now.AddDays(-1);
                                return (value.Date == yesterday.Date);
                            }
                        case DateComparison.Today:
                            {
                                return (value.Date == now.Date);
                            }
                        case DateComparison.Tomorrow:
                            {
                                DateTime tomorrow = now.AddDays(1);
                                return (value.Date == tomorrow.Date);
                            }
                        case DateComparison.LastSevenDays:
                            {
                                // Starts at midnight seven days back and ends at the current
                                // instant; a value later today but after now does not match.
                                DateTime from = now.AddDays(-7);
                                from = new DateTime(from.Year, from.Month, from.Day);
                                return value >= from && value <= now;
                            }
                        case DateComparison.NextSevenDays:
                            {
                                // Runs from the current instant to midnight at the start of the
                                // seventh day ahead, so times later on that seventh day are
                                // excluded.
                                DateTime from = now.AddDays(7);
                                from = new DateTime(from.Year, from.Month, from.Day);
                                return value >= now && value <= from;
                            }
                        case DateComparison.LastWeek:
                            {
                                // DayOfWeek counts from Sunday as 0, so weeks start on Sunday; on
                                // a Wednesday (3) this goes back 10 days to the Sunday of the
                                // previous week, truncated to midnight.
                                DateTime from = now.AddDays(-(int)now.DayOfWeek - 7);
                                from = new DateTime(from.Year, from.Month, from.Day);
                                DateTime to = from.AddDays(7);
                                // Both bounds are inclusive, so a value exactly at midnight of the
                                // next Sunday matches this week and the following one.
                                return value >= from && value <= to;
                            }
                        case DateComparison.ThisWeek:
                            {
                                // On a Wednesday this goes back 3 days to the current week's
                                // Sunday, then spans seven days from its midnight.
                                DateTime from = now.AddDays(-(int)now.DayOfWeek);
                                from = new DateTime(from.Year, from.Month, from.Day);
                                DateTime to = from.AddDays(7);
                                return value >= from && value <= to;
                            }
                        case DateComparison.NextWeek:
                            {
                                // On a Wednesday, -3 + 7 moves forward 4 days to the coming
                                // Sunday, the start of next week.
                                DateTime from = now.AddDays(-(int)now.DayOfWeek + 7);
                                from = new DateTime(from.Year, from.Month, from.Day);
                                DateTime to = from.AddDays(7);
                                return value >= from && value <= to;
                            }
                        case DateComparison.LastMonth:
                            {
                                // AddMonths handles the year wrap; in January the previous month
                                // is December of the prior year, so both year and month are
                                // compared.
                                DateTime last = now.AddMonths(-1);
                                return value.Year == last.Year && value.Month == last.Month;
                            }
                        case DateComparison.ThisMonth:
                            {
                                return value.Year == now.Year && value.Month == now.Month;
                            }
                        case DateComparison.NextMonth:
                            {
                                // In December this gives January of the next year.
                                DateTime last = now.AddMonths(1);
                                return value.Year == last.Year && value.Month == last.Month;
                            }
                        default:
                            return false;
                    }
                }

                public override bool IsUnary
                {
                    get { return true; }
                }

                public override bool Equals(object obj)
                {
                    return base.Equals(obj) && (((DateComparisonOperator)obj)._comparison == _comparison);
                }

                public override int GetHashCode()
                {
                    return _comparison.GetHashCode();
                }

                public override string Name
                {
                    get { return _comparison.ToString(); }
                }
            }

            private class ObjIsOperator : ConditionOperator
            {
                public override bool Evaluate(object obj1, object obj2)
                {
                    // object.Equals treats two nulls as equal, so Is matches a null property value
                    // when the operand is also null.
                    return object.Equals(obj1, obj2);
                }

                public override bool IsUnary
                {
                    get { return false; }
                }

                public override string Name
                {
                    get { return "Is"; }
                }
            }

            private class StrContainsOperator : ConditionOperator
            {
                public override bool Evaluate(object obj1, object obj2)
                {
                    String obj1String = obj1 as String;
                    String obj2String = obj2 as String;
                    // Case-sensitive culture-based search; an empty operand matches any non-null
                    // string, because IndexOf of an empty string returns 0.
                    return (obj1String != null && obj2String != null && obj1String.IndexOf(obj2String) != -1);
                }

                public override bool IsUnary
                {
                    get { return false; }
                }

                public override string Name
                {
                    get { return "Contains"; }
                }
            }

            private class StrStartsWithOperator : ConditionOperator
            {
                public override bool Evaluate(object obj1, object obj2)
                {
                    String obj1String = obj1 as String;
                    String obj2String = obj2 as String;
                    // An empty operand also matches any non-null string here; a non-string on
                    // either side never matches.
                    return (obj1String != null && obj2String != null && obj1String.StartsWith(obj2String));
                }

                public override bool IsUnary
                {
                    get { return false; }
                }

                public override string Name
                {
                    get { return "StartsWith"; }
                }
            }

            private class StrIsEmptyOperator : ConditionOperator
            {
                public override bool Evaluate(object obj1, object obj2)
                {
                    // Null counts as empty; any other value must be a string, or the cast throws.
                    return (obj1 == null || ((String)obj1).Length == 0);
                }

                public override bool IsUnary
                {
                    get { return true; }
                }

                public override string Name
                {
                    get { return "Empty"; }
                }
            }

            /// <summary>
            /// Negates another operator by wrapping it; note that a false caused by null input
            /// becomes true, so DoesNotContain matches a null property value.
            /// </summary>
            private class NotOperator : ConditionOperator
            {
                private readonly ConditionOperator _op = null;

                public NotOperator(ConditionOperator op)
                {
                    _op = op;
                }

                public override bool Evaluate(object obj1, object obj2)
                {
                    return !_op.Evaluate(obj1, obj2);
                }

                public override bool IsUnary
                {
                    // Negation does not change arity, so the wrapped operator decides whether an
                    // operand is persisted.
                    get { return _op.IsUnary; }
                }

                public override bool Equals(object obj)
                {
                    // Two negations are equal only when the operators they wrap are equal, as
                    // defined by that operator's own Equals.
                    return base.Equals(obj) && ((NotOperator)obj)._op.Equals(_op);
                }

                public override int GetHashCode()
                {
                    return base.GetHashCode();
                }

                public override string Name
                {
                    // The stored name is the wrapped operator's Name with a "Not" prefix, for
                    // example "NotStartsWith" or "NotEqual".
                    get { return "Not" + _op.Name; }
                }
            }

            private class ArrayIsOperator : ConditionOperator
            {
                public override bool Evaluate(object obj1, object obj2)
                {
                    Array array1 = obj1 as Array;
                    Array array2 = obj2 as Array;
                    if (array1 == null || array2 == null)
                    {
                        // Two nulls, or two non-arrays, count as equal; exactly one null does not.
                        return (array1 == array2);
                    }
                    // Arrays are equal if they have the same length and if every elt in 1, is in 2
                    if (array1.GetLength(0) != array2.GetLength(0))
                    {
                        return false;
                    } 
                    // all items of obj1 contained in obj2
                    foreach (Object elm in array1)
                    {
                        // Array.IndexOf matches with Equals and ignores counts, so {1, 1, 2}
                        // against {1, 2, 2} gives true, since the lengths are equal and each
                        // element of the first is found in the second.
                        if (Array.IndexOf(array2, elm) == -1)
                        {
                            return false;
                        }
                    }
                    return true;
                }

                public override bool IsUnary
                {
                    get { return false; }
                }

                public override string Name
                {
                    get { return "ArrayIs"; }
                }
            }

            private class ArrayContainsOperator : ConditionOperator
            {
                public override bool Evaluate(object obj1, object obj2)
                {
                    Array array1 = obj1 as Array;
                    Array array2 = obj2 as Array;
                    if (array1 == null || array2 == null)
                    {
                        // With no array on either side the operator fails, which makes its
                        // NotOperator form match.
                        return false;
                    }
                    // all items of obj2 contained in obj1
                    foreach (Object elm in array2)
                    {
                        // The direction is opposite to ArrayIsOperator: the operand's elements are
                        // looked up in the property value, so an empty operand array is always
                        // contained.
                        if (Array.IndexOf(array1, elm) == -1)
                        {
                            return false;
                        }
                    }
                    return true;
                }

                public override bool IsUnary
                {
                    get { return false; }
                }

                public override string Name
                {
                    get { return "ArrayContains"; }
                }
            }
        }
    }
}
