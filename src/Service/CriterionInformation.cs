/*
 * Builds the list of criterion descriptions that can be offered for values and relations.
 * GetCriterions first scans the executing assembly for Criterion subclasses that carry a
 * CriterionAttribute and turns each into a ComplexDataTypeCriterion. It then appends a fixed set
 * of data-type and mapping-type entries whose queries are composite-format templates, and last one
 * ComplexMappingTypeCriterion. Each subclass sets the Type discriminator in its parameterless
 * constructor, and every other constructor chains to it, so the discriminator is always set. Data
 * types are kept by short type name, and input types by assembly-qualified name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.ASF.Utility;
using System.Reflection;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.Resource;
namespace CALRIBEX.LANVARO.Service
{
    public class CriterionInformation
    {
        public CriterionInformationType Type
        {
            get;
            set;
        }


        public static List<CriterionInformation> GetCriterions()
        {
            var result = new List<CriterionInformation>();

            
            // Only types in the assembly running this code are scanned, so criterion classes in
            // other assemblies never show up here.
            foreach (var item in Assembly.GetExecutingAssembly().GetTypes().Where(i => i.Inherits<Criterion>()))
            {
                // The true argument lets an attribute declared on a base class count as well.
                // Types without the attribute are skipped.
                var attribs = item.GetCustomAttribute<CriterionAttribute>(true);
                if (attribs != null)
                {
            
                        
                    // Built with the parameterless constructor, so MappingType keeps its default
                    // value. Only Label, TypeName and Types are filled.
                    var ci = new ComplexDataTypeCriterion();
                    ci.Label = attribs.Label;
                    ci.TypeName = attribs.TypeName;
                    ci.Types = new List<string>();
                    // Only Name is stored, without namespace, so System.Int32 becomes "Int32".
                    foreach (var itemType in attribs.Types)
                    {
                        ci.Types.Add(itemType.Name);
                    }
                    result.Add(ci);
                    
                }
            }

            // Each query is a template with slots {0} and {1}. Filled with "Age" and "18", "{0} <
            // {1}" reads "Age < 18".
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionEqualTo, "{0} == {1}", Criterion.Enum));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionNotEqualTo, "{0} != {1}", Criterion.Enum));

            // String templates wrap {1} in double quotes so the value becomes a string literal,
            // while enum and number templates leave it bare. The negated variants append "==
            // false" instead of using "!".
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionContains, "{0}.Contains(\"{1}\")", Criterion.String));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionNotContains, "{0}.Contains(\"{1}\") == false", Criterion.String));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionEndsWith, "{0}.EndsWith(\"{1}\")", Criterion.String));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionNotEndsWith, "{0}.EndsWith(\"{1}\") == false", Criterion.String));

            // EqualTo and NotEqualTo labels repeat for enums, strings and numbers. Only the Types
            // list tells these entries apart, so a label is not a unique key.
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionEqualTo, "{0} == \"{1}\"", Criterion.String));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionNotEqualTo, "{0} != \"{1}\"", Criterion.String));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionBeginsWith, "{0}.StartsWith(\"{1}\")", Criterion.String));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionNotBeginsWith, "{0}.StartsWith(\"{1}\") == false", Criterion.String));

            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionIsChecked, "{0} == true", Criterion.Boolean));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionNotIsChecked, "{0} == false", Criterion.Boolean));

            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionEqualTo, "{0} == {1}", Criterion.Numbers));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionNotEqualTo, "{0} != {1}", Criterion.Numbers));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionSmallerThen, "{0} < {1}", Criterion.Numbers));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionEqualToOrSmallerThen, "{0} <= {1}", Criterion.Numbers));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionLargerThen, "{0} > {1}", Criterion.Numbers));
            result.Add(new SimpleDataTypeCriterion(StaticText.CriterionEqualToOrBiggerThen, "{0} >= {1}", Criterion.Numbers));

            

            // Mapping criteria are keyed by MappingType instead of data type. Templates with no
            // {1}, such as "{0}.Any()", take no input value and get no InputType.
            result.Add(new SimpleMappingTypeCriterion(StaticText.CriterionNotIsEmpty, "{0}.Any()", MappingType.CompositionCollection));
            // typeof(int) ends up as an assembly-qualified name in InputType, marking the value
            // for {1} as an integer.
            result.Add(new SimpleMappingTypeCriterion(typeof(int), StaticText.CriterionMinimumAmountOfItems, "{0}.Count >= {1}", MappingType.CompositionCollection));
            result.Add(new SimpleMappingTypeCriterion(typeof(int), StaticText.CriterionMaximumAmountOfItems, "{0}.Count <= {1}", MappingType.CompositionCollection));
            result.Add(new SimpleMappingTypeCriterion(typeof(int), StaticText.CriterionAmountOfItems, "{0}.Count == {1}", MappingType.CompositionCollection));

            result.Add(new SimpleMappingTypeCriterion(StaticText.CriterionIsEmpty, "{0}.Any() == false", MappingType.CompositionCollection));

            // The value is passed through Guid.Parse against the ID, so {1} must be GUID text for
            // the resulting expression to parse.
            result.Add(new SimpleMappingTypeCriterion(StaticText.CriterionEqualTo, "{0}.ID == Guid.Parse(\"{1}\")", MappingType.AssociationItem));
            result.Add(new SimpleMappingTypeCriterion(StaticText.CriterionNotEqualTo, "{0}.ID != Guid.Parse(\"{1}\")", MappingType.AssociationItem));

            result.Add(new SimpleMappingTypeCriterion(StaticText.CriterionIsEmpty, "{0} == null", MappingType.AssociationItem));
            result.Add(new SimpleMappingTypeCriterion(StaticText.CriterionNotIsEmpty, "{0} != null", MappingType.AssociationItem));

            

            // The second argument goes to TypeName: a full type name, not a query template.
            result.Add(new ComplexMappingTypeCriterion(StaticText.CriterionContainsItem, "CALRIBEX.LANVARO.UI.Control.Criterion.ContainsItem", MappingType.CompositionCollection));



            return result;
        }

        /// <summary>
        /// Filled by SimpleDataTypeCriterion and by the attribute-driven entries. Mapping criteria
        /// leave it null.
        /// </summary>
        public List<string> Types { get; set; }

        public string Label { get; set; }
    }

    /// <summary>
    /// A criterion on a relation, selected by mapping type and expressed as a query template.
    /// </summary>
    public class SimpleMappingTypeCriterion : CriterionInformation
    {
        public SimpleMappingTypeCriterion()
        {
            this.Type = Service.CriterionInformationType.SimpleMappingTypeCriterion;
        }

        /// <summary>
        /// Chaining to this() sets the discriminator before the other fields.
        /// </summary>
        public SimpleMappingTypeCriterion(string label, string query, ASF.Mapping.MappingType type)
            :this()
        {            
            this.MappingType = type;
            this.Label = label;
            this.QueryString = query;
        }

        /// <summary>
        /// inputType must not be null, because its AssemblyQualifiedName is read.
        /// </summary>
        public SimpleMappingTypeCriterion(Type inputType, string label, string query, ASF.Mapping.MappingType type)
            : this(label, query, type)
        {
            this.InputType = inputType.AssemblyQualifiedName;
        }

        public CALRIBEX.ASF.Mapping.MappingType MappingType
        {
            get;
            set;
        }

        public string QueryString
        {
            get;
            set;
        }

        public string InputType
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A relation criterion backed by a named type instead of a query string.
    /// </summary>
    public class ComplexMappingTypeCriterion : CriterionInformation
    {
        public ComplexMappingTypeCriterion()
        {
            this.Type = CriterionInformationType.ComplexMappingTypeCriterion;
        }

        public ComplexMappingTypeCriterion(string label, string typeName, ASF.Mapping.MappingType type)
            :this()
        {
            this.Label = label;
            this.TypeName = typeName;
            this.MappingType = type;
        }

        public string TypeName
        {
            get;
            set;
        }

        public ASF.Mapping.MappingType MappingType
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A value criterion backed by a named type. GetCriterions creates one per attributed Criterion
    /// subclass.
    /// </summary>
    public class ComplexDataTypeCriterion : CriterionInformation
    {
        public ComplexDataTypeCriterion()
        {
            this.Type = CriterionInformationType.ComplexDataTypeCriterion;
        }

        public ComplexDataTypeCriterion(string label, string typeName, ASF.Mapping.MappingType type)
            : this()
        {
            this.Label = label;
            this.MappingType = type;
            this.TypeName = typeName;
        }

        public string TypeName
        {
            get;
            set;
        }

        public ASF.Mapping.MappingType MappingType
        {
            get;
            set;
        }
    }

    public class SimpleDataTypeCriterion : CriterionInformation
    {
        public SimpleDataTypeCriterion()
        {
            this.Type = CriterionInformationType.SimpleDataTypeCriterion;
        }

        /// <summary>
        /// Because of params, passing no types yields an empty Types list, not null.
        /// </summary>
        public SimpleDataTypeCriterion(string label, string query, params Type[] types)
            : this()
        {
            this.Label = label;
            this.QueryString = query;
            this.Types = new List<string>();
            foreach (var itemType in types)
            {
                this.Types.Add(itemType.Name);
            }
        }
        /// <summary>
        /// inputType must not be null, because its AssemblyQualifiedName is read.
        /// </summary>
        public SimpleDataTypeCriterion(Type inputType,string label, string query, params Type[] types)
            :this(label, query, types)
        {
            this.InputType = inputType.AssemblyQualifiedName;
        }

        public string InputType
        {
            get;
            set;
        }


        public string QueryString
        {
            get;
            set;
        }
    }
}
