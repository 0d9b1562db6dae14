// Stand-in for the CALRIBEX.ASF framework's queries: the query behind a pointer (its class, or the
// collection it navigates to, filtered by a query string "Property=value;Property>value"), quick
// search, ordering, CSV export and key-value pages, run as a database runs them; entity history and settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Text;
using CALRIBEX.ASF.Mapping;

namespace CALRIBEX.ASF.Model
{
    public enum OrderByMode
    {
        Asc,
        Desc,
    }

    public static class QueryStore
    {
        public static IQueryable GetQuery(ContentPointer pointer)
        {
            IQueryable query;
            if (pointer.HasIdentifier && pointer.HasNavigationPath && pointer.NavigationMapping is RelatedCollection)
            {
                var root = EntityStore.Load(pointer.Identifier.Value);
                var items = (IEnumerable)pointer.Mapping.GetValue(root, pointer.NavigationPath) ?? new object[0];
                query = Queryable.AsQueryable(items.Cast<object>().Where(pointer.NavigationClass.ContentType.IsInstanceOfType).ToList());
                query = AsStoreQuery(Cast(query, pointer.NavigationClass.ContentType));
            }
            else
            {
                query = EntityStore.Query(pointer.NavigationClass.ContentType);
            }
            return Filter(query, pointer.QueryString);
        }

        public static IQueryable GetQuery(ContentPointer pointer, QuerySettings settings)
        {
            var query = GetQuery(pointer);
            return settings == null || string.IsNullOrEmpty(settings.Querystring) ? query : query.QuickSearch(settings.Querystring);
        }

        private static IQueryable Cast(IQueryable query, Type type)
        {
            return (IQueryable)typeof(Queryable).GetMethod("Cast").MakeGenericMethod(type).Invoke(null, new object[] { query });
        }

        /// <summary>The in-memory query, run the way the store's queries run.</summary>
        internal static IQueryable AsStoreQuery(IQueryable source)
        {
            return (IQueryable)Activator.CreateInstance(typeof(StoreQuery<>).MakeGenericType(source.ElementType), source, source.Expression);
        }

        /// <summary>Each "Property=value" (or !=, &gt;, &lt;) part, separated by ';' or '&amp;', narrows the query.</summary>
        private static IQueryable Filter(IQueryable query, string queryString)
        {
            if (string.IsNullOrEmpty(queryString)) return query;
            foreach (var part in queryString.Split(';', '&').Where(p => p.Length > 0))
            {
                var match = System.Text.RegularExpressions.Regex.Match(Uri.UnescapeDataString(part), @"^\s*([\w.]+)\s*(!=|>=|<=|=|>|<)\s*(.*)$");
                if (!match.Success) throw new ModelException("Query part not understood: " + part);
                var name = match.Groups[1].Value;
                var op = match.Groups[2].Value == "=" ? "==" : match.Groups[2].Value;
                var type = query.ElementType.GetProperty(name)?.PropertyType ?? typeof(string);
                var value = System.ComponentModel.TypeDescriptor.GetConverter(Nullable.GetUnderlyingType(type) ?? type).ConvertFromInvariantString(match.Groups[3].Value);
                query = query.Where($"{name} {op} @0", value);
            }
            return query;
        }

        /// <summary>The items with a text property that contains the text (ignoring case).</summary>
        public static IQueryable QuickSearch(this IQueryable query, string text)
        {
            var properties = query.ElementType.GetProperties().Where(p => p.PropertyType == typeof(string)).ToList();
            if (properties.Count == 0 || string.IsNullOrEmpty(text)) return query;
            var condition = string.Join(" || ", properties.Select(p => $"{p.Name}.ToLower().Contains(@0)"));
            return query.Where(condition, text.ToLowerInvariant());
        }

        public static IQueryable Ordering(this IQueryable query, string property, OrderByMode mode)
        {
            return query.OrderBy(property + (mode == OrderByMode.Desc ? " descending" : ""));
        }

        /// <summary>One line of headers, then a line of values per item; values in invariant culture.</summary>
        public static byte[] ToCsvFile(this IQueryable query, string[] properties)
        {
            var csv = new StringBuilder();
            csv.AppendLine(string.Join(";", properties.Select(Quote)));
            foreach (var item in query)
            {
                var mapping = MappingStore.GetMapping(item.GetType());
                csv.AppendLine(string.Join(";", properties.Select(p => Quote(Convert.ToString(mapping.GetValue(item, p), CultureInfo.InvariantCulture)))));
            }
            return new UTF8Encoding(false).GetBytes(csv.ToString());
        }

        private static string Quote(string value)
        {
            value = value ?? "";
            return value.IndexOfAny(new[] { ';', '"', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }

        /// <summary>The items as key (identifier) and value (text).</summary>
        public static List<KeyValueItem> ToDictionary(this IQueryable query)
        {
            return query.Cast<object>().ToList().Select(i => new KeyValueItem { Key = (i as IEntity)?.ID.ToString(), Value = i.ToString() }).ToList();
        }
    }

    /// <summary>
    /// A query over stored entities that evaluates as a database does: a member of an empty value
    /// is empty, so an empty text contains nothing and a path through an empty relation gives no value.
    /// </summary>
    internal class StoreQuery<T> : IOrderedQueryable<T>, IQueryProvider
    {
        private readonly IQueryable _source;

        public StoreQuery(IQueryable source, Expression expression)
        {
            _source = source;
            Expression = expression;
        }

        public Expression Expression { get; }
        public Type ElementType => typeof(T);
        public IQueryProvider Provider => this;

        public IEnumerator<T> GetEnumerator() => _source.Provider.CreateQuery<T>(new NullSafeVisitor().Visit(Expression)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IQueryable CreateQuery(Expression expression)
        {
            return (IQueryable)Activator.CreateInstance(typeof(StoreQuery<>).MakeGenericType(expression.Type.GetGenericArguments()[0]), _source, expression);
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new StoreQuery<TElement>(_source, expression);
        public object Execute(Expression expression) => _source.Provider.Execute(new NullSafeVisitor().Visit(expression));
        public TResult Execute<TResult>(Expression expression) => _source.Provider.Execute<TResult>(new NullSafeVisitor().Visit(expression));

        private class NullSafeVisitor : ExpressionVisitor
        {
            protected override Expression VisitMember(MemberExpression node)
            {
                var instance = Visit(node.Expression);
                return Guard(instance, node.Update(instance));
            }

            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                var instance = Visit(node.Object);
                return Guard(instance, node.Update(instance, Visit(node.Arguments)));
            }

            /// <summary>The member or call, or the default of its type where the value it is read from is empty.</summary>
            private static Expression Guard(Expression instance, Expression access)
            {
                if (instance == null || instance is ParameterExpression || instance is ConstantExpression || access.Type == typeof(void)
                    || (instance.Type.IsValueType && Nullable.GetUnderlyingType(instance.Type) == null))
                {
                    return access;
                }
                return Expression.Condition(Expression.Equal(instance, Expression.Constant(null, instance.Type)), Expression.Default(access.Type), access);
            }
        }
    }

    public class ValidationIssue
    {
        public string PropertyName { get; set; }
        public string Reason { get; set; }
    }

    public class ValidationErrorsException : Exception
    {
        public ValidationErrorsException(IEnumerable<ValidationIssue> result) : base("The changes are not valid.")
        {
            Result = result.ToList();
        }

        public IEnumerable<ValidationIssue> Result { get; }
    }

    public class CRUDActionNotifyFailedException : Exception
    {
        public CRUDActionNotifyFailedException(string message) : base(message) { }
    }

    /// <summary>An entity type that checks itself before it is saved.</summary>
    public interface IValidatable
    {
        IEnumerable<ValidationIssue> Validate();
    }

    /// <summary>An entity type that fills in its own defaults when it is created.</summary>
    public interface IDefaultValues
    {
        void SetDefaultValues();
    }

    public static partial class EntityHelper
    {
        public static void Save(this IEntity entity, bool validate)
        {
            var issues = (entity as IValidatable)?.Validate()?.ToList();
            if (validate && issues != null && issues.Count > 0) throw new ValidationErrorsException(issues);
            EntityStore.Save(entity);
        }

        public static void SetDefaultValues(this IEntity entity)
        {
            (entity as IDefaultValues)?.SetDefaultValues();
        }
    }

    public static class EntityExtension
    {
        public static void Save(this IEntity entity) => EntityHelper.Save(entity, true);
    }

    /// <summary>What happened to the entities; the stand-in keeps no history, since nothing reads it.</summary>
    public static class EntityHistory
    {
        public static void LogCreate(IEntity entity) { }
        public static void LogDelete(IEntity entity) { }
        public static void LogChange(IEntity entity, string path, object oldValue, object newValue) { }
    }

    /// <summary>Settings changed through the static entity of the model; kept as they are changed.</summary>
    public static class SettingsStore
    {
        public static void Save() => EntityStore.Flush();
    }

    public static class ModelStore
    {
        public static bool IsTypeLoaded<T>() => MappingStore.IsTypeLoaded(typeof(T));

        public static bool HasDashboardProvider(Type type) => typeof(Dashboard.IDashboardProvider).IsAssignableFrom(type);
    }
}

namespace CALRIBEX.ASF.Model.Attribute
{
    /// <summary>On a property: the items are listed in its order.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DefaultSortValueAttribute : System.Attribute
    {
        public OrderByMode Mode { get; set; }
    }
}

namespace CALRIBEX.ASF.Model.Communication
{
    public interface IMailingList
    {
        IEnumerable<IEntity> GetReceipients();
    }
}

namespace CALRIBEX.ASF.Model.Communication.Email
{
    public class EmailAddress
    {
        public string Address { get; set; }
    }

    public interface IMailable
    {
        IEnumerable<EmailAddress> GetEmailAddresses();
    }
}

namespace CALRIBEX.ASF.Resources
{
    public static class ExceptionMessage
    {
        public const string FailedToGenerateSummary = "The summary could not be made.";
    }
}
