using System;

namespace Dorsavel.HWConfiguration.Framework
{
	#region Default Tagging Attribute Definition 

	/// <summary>
	/// A second level abstract tagging attribute attribute, which relates to all
	/// HSP proposal and review activities.
	/// </summary>
// ReSharper disable once InconsistentNaming
	public abstract class Proposal_TaggingAttribute : Attribute
	{
	}

	/// <summary>
	/// A base class tagging attribute class, which is used to indicate, that code
	/// was either flagged for deletion or approved for deletion with priority A
	/// </summary>
	public abstract class Approved_Prio_A_TaggingAttribute : Attribute
	{
	}

	/// <summary>
	/// A base class tagging attribute class, which is used to indicate, that code
	/// was either flagged for deletion or approved for deletion with priority B
	/// </summary>
	public abstract class Approved_Prio_B_TaggingAttribute : Attribute
	{
	}

	#endregion Default Tagging Attribute Definition
									 
	#region Proposal Tagging Attribute Definition Sample

	/// <summary>
	/// A %MyProject% specific tagging attribute flagging code, which is not typed save regarding its xml
   /// structure.
	/// </summary>
	public class NonTypeSafeXMLInterfacing : Proposal_TaggingAttribute
	{
		/// <summary>Standard constructor for the NonTypeSafeXMLInterfacing tag</summary>
		public NonTypeSafeXMLInterfacing()
		{
		}
	}

	/// <summary>
	/// A tagging attribute, used to flag code which provides data handling concepts,
	/// like conditional changes of the data model, validation of data or UI.
	/// </summary>
	public class CodeTagging_DataValidationAndUIUpdate : Proposal_TaggingAttribute
	{
		/// <summary>Standard constructor for the CodeTagging_DataValidationAndUIUpdate</summary>
		public CodeTagging_DataValidationAndUIUpdate()
		{
		}
	}

	/// <summary>
	/// A tagging attribute, indicating that a given concept is sort of strange.
	/// </summary>
	public class CodeTagging_StrangeValidationConcept : Proposal_TaggingAttribute
	{
		/// <summary>Standard constructor for the  CodeTagging_StrangeValidationConcept</summary>
		public CodeTagging_StrangeValidationConcept()
		{
		}
	}

	/// <summary>
	/// A tagging attribute, indicating that a implementation contains some UI
	/// property data bindings which used a homebrewn concept.
	/// </summary>
	public class InternalRefactoringTagging_UIPropertyDataBidingRefactoring : Proposal_TaggingAttribute
	{
		/// <summary>Standard constructor for the  InternalRefactoringTagging_UIPropertyDataBidingRefactoring</summary>
		public InternalRefactoringTagging_UIPropertyDataBidingRefactoring()
		{
		}
	}
   /// <summary>
   /// Optional host configuration.
   /// </summary>
   public class OptionalHostConfiguration : Proposal_TaggingAttribute
   {
      /// <summary>
      /// Standard constructor for the Optional HostConfiguration.
      /// </summary>
      public OptionalHostConfiguration()
      {
      }
   }
   #endregion Proposal Tagging Attribute Definition Sample
   #region relevant for use cases

   /// <summary>
   /// Attribute to identify use cases that are effected by the marked item.
   /// </summary>
   [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
   public class RelevantForUseCase : Proposal_TaggingAttribute
   {
      /// <summary>
      /// The use-case names are stored but can only be read through reflection, because this
      /// property is private.
      /// </summary>
      private string[] RelevantUseCases
      {
         get;
         set;
      }

      /// <summary>
      /// AllowMultiple lets one item carry this attribute several times, and a single use can also
      /// list several use cases.
      /// </summary>
      public RelevantForUseCase(params string[] useCases)
      {
         RelevantUseCases = useCases;
      }
   }

   #endregion relevant for use cases

}
