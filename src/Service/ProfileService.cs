namespace CALRIBEX.LANVARO.Service {
	using System.Collections.Generic;
	using System.Linq;
	using System.ServiceModel;
	using System.ServiceModel.Activation;
	using System.ServiceModel.Web;
	using System.Xml.Serialization;
	using System.Linq.Expressions;
	using System.Drawing.Imaging;
	using System.Web;
	using System.Web.Security;
	using CALRIBEX.ASF;
	using CALRIBEX.ASF.IO;
	using CALRIBEX.ASF.Collections;
	using CALRIBEX.ASF.Credentials;
	using CALRIBEX.ASF.Mapping;
	using CALRIBEX.ASF.Data;
	using CALRIBEX.ASF.Security.AccessPolicy;
	using CALRIBEX.ASF.Security.Principal;
	using CALRIBEX.ASF.Security.Behavior.Attribute;
	using CALRIBEX.ASF.Services;
	using CALRIBEX.ASF.Connection;
	using CALRIBEX.ASF.Serialization;
	using CALRIBEX.ASF.Channels;
	using CALRIBEX.ASF.Security;
	using CALRIBEX.ASF.Security.Permission;
	using CALRIBEX.LANVARO;
	using CALRIBEX.LANVARO.Service.Security.Behavior;
	
	/// <summary>
	///   Provides methods and properties used to retrieve and manage user profile information.
	/// </summary>
	[PermissionContext]
	[ServiceContract ( Namespace = "" )]
	[AspNetCompatibilityRequirements ( RequirementsMode = AspNetCompatibilityRequirementsMode.Required )]
	[HttpErrors]
	public class ProfileService {
		// Public methods.
		/// <summary>
		///   Returns a list of account profiles.
		/// </summary>
		/// <returns>
		///   The list of account profile information.
		/// </returns>
		[OperationContract]
		public List<AccountProfileInfo> GetAccountProfiles ( ) {
			// Get profiles.
            return MappingStore.GetProfiles ( );
		} //method: GetAccountProfiles
		
		/// <summary>
		///   Sets the output columns used by the grid view for the mapping store.
		/// </summary>
		/// <param name="path">The identifying path used to locate a mapping in the store.</param>
		/// <param name="outputColumns">The list of output columns to include in the grid view.</param>
		[OperationContract]
		public void SetOutputColumns ( string path, List<string> outputColumns ) {
			// The path is parsed before the profile check, so a malformed path fails even for a
			// user without a profile. When there is no profile, the columns are silently not
			// saved. A null column list is only dereferenced inside the check, where ToArray
			// throws. The profile receives a copied array, not the caller's list.
			ContentPointer pointer = GetClassMapping ( path );
			
			// Has profile?
			if ( Application.HasProfile ) {
				// Set the output columns.
				Application.Profile.SetValue ( pointer, "GridView.OutputColumns", outputColumns.ToArray ( ) );
			} //if
		} //method: SetOutputColumns
		
		/// <summary>
		///   Deletes the specified query.
		/// </summary>
		/// <param name="name">The identifying name of the query to delete.</param>
		[OperationContract]
		public void DeleteQuery ( string name ) {
			// Has profile?
			if ( Application.HasProfile ) {
				// Get this user's profile, and delete the query.
				Application.Profile.DeleteQuery ( name );
			} //if
		} //method: DeleteQuery
		
		/// <summary>
		///   Returns a list of query objects for the profile.
		/// </summary>
		/// <returns>
		///   The saved queries.
		/// </returns>
		[OperationContract]
		public List<Query> GetQueries ( ) {
			// The list is created before the profile check so callers always get a list, empty
			// when there is no profile, and never null. The returned list is a new object,
			// separate from whatever collection the profile holds.
			List<Query> queries = new List<Query> ( );
			
			// Has profile?
			if ( Application.HasProfile ) {
	            // Add queries.
				queries.AddRange ( Application.Profile.GetQueries ( ) );
			} //if
			
			// Return queries.
			return queries;
		} //method: GetQueries
		
		/// <summary>
		///   Returns a list of criterion information on each create-able mapping type in the application.
		/// </summary>
		/// <returns>
		///   A list of criterion information on each create-able mapping type in the application.
		/// </returns>
		[OperationContract]
		[ServiceKnownType ( typeof ( SimpleMappingTypeCriterion ) )]
		[ServiceKnownType ( typeof ( ComplexMappingTypeCriterion ) )]
		[ServiceKnownType ( typeof ( SimpleDataTypeCriterion ) )]
		[ServiceKnownType ( typeof ( ComplexDataTypeCriterion ) )]
		public List<CriterionInformation> GetCriterions ( ) {
			// Return criterions.
			return CriterionInformation.GetCriterions ( );
		} //method: GetCriterions
		
		/// <summary>
		///   Returns the environment context information for the application.
		/// </summary>
		/// <param name="path">The identifying path used to locate a mapping in the store.</param>
		/// <returns>
		///   The environment context for the application.
		/// </returns>
		[OperationContract]
		public EnvironmentContext GetContext ( string path ) {
			// Unlike the query and column methods, this does not check for a profile, so it runs
			// for every caller.
			return EnvironmentContext.GetContext ( GetClassMapping ( path ) );
		} //method: GetContext
		
		/// <summary>
		///   Adds a query to the profile.
		/// </summary>
		/// <param name="name">The identifying name of the query.</param>
		/// <param name="queryString">The JSON formatted query data string.</param>
		[OperationContract]
		public void AddQuery ( string name, string queryString ) {
			// Has profile?
			if ( Application.HasProfile ) {
				// Get this user's profile, and add the query.
				Application.Profile.AddQuery ( name, queryString );
			} //if
		} //method: AddQuery
		
		// Private methods.
		/// <summary>
		///   Returns the class mapping.
		/// </summary>
		/// <param name="path">The identifying path used to locate a mapping in the store.</param>
		/// <returns>
		///   The class mapping associated with the supplied parameter value.
		/// </returns>
		ContentPointer GetClassMapping ( string path ) {
			// Both SetOutputColumns and GetContext go through this method, so the two read paths
			// the same way. A change to path parsing here affects both.
			return ContentPointer.Parse ( path );
		} //method: GetClassMapping
		
		static object _syncLock = new object ( );
	} //class: ProfileService
} //namespace
