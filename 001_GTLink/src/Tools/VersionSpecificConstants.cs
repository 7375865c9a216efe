/*
 * Maps each plugin class to a fixed GUID string and hands out parsed Guid values on request,
 * telling the user through a message box before throwing when a class has no entry or its string
 * does not parse. The class also holds a few constants and a tab heading, built on first read,
 * that joins "Tekla" with the link's version string. A private helper XORs the version's ASCII
 * bytes into the leading bytes of a GUID, so one base GUID gives a different value for each
 * version string. All state is static: the table is filled once when the class is first used, and
 * the heading is cached after its first read.
 */
using System;
using System.Text;
using System.Windows.Forms;
using GTLink.Components;
using GTLink.Types;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Datatype;
using Tekla.Structures.Model;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model.UI;
using System.Collections.Generic;

namespace GTLink.Tools
{
	/// <summary>
	/// Static holder with no instances; every member is reached through the type name, and its
	/// static fields are initialized before any member is first used.
	/// </summary>
	public static class VersionSpecificConstants
	{
		/// <summary>
		/// Public upper bound on the control point count, kept above the default count below it.
		/// </summary>
		public const int TSMaxControlPointCount = 999;
		/// <summary>
		/// Public default control point count, smaller than the maximum above it.
		/// </summary>
		public const int TSDefaultControlPointCount = 99;
		/// <summary>
		/// Relative path with backslash separators and a trailing separator, so a file name can be
		/// appended directly without adding one.
		/// </summary>
		public const string TemplateEditorDefaultSettingsPath = @"applications\Tekla\Tools\TplEd\settings\";
		/// <summary>
		/// Backing field for TabHeading; null means the heading has not been built yet, and any
		/// other value is returned as is.
		/// </summary>
		private static string _tabHeading = null;
		
		/// <summary>
		/// Heading text made of "Tekla", one space and the link's version string, built once and
		/// then served from the cache.
		/// </summary>
		public static string TabHeading
		{
			// Only a getter exists, so the cached value cannot be replaced from outside; only the
			// first read fills it.
			get
			{
				// Builds the string only on the first read; later reads skip this block. A change
				// to the version string after that first read therefore never shows up in the
				// heading.
				if ( _tabHeading == null )
				{
					_tabHeading = "Tekla";
					// Appends a single space and then the version string, so the result always
					// begins with "Tekla " and ends with the version text.
					_tabHeading += " " + GrasshopperTeklaLinkInfo.LinkTsVersionString;
				}
				// Returns the cached string; after the first call this is the same instance every
				// time.
				return _tabHeading;
			}
		}
		
		/// <summary>
		/// Looks up the GUID string stored for the given type and parses it into a Guid on each
		/// call, not at startup. A malformed entry therefore surfaces only when that type is asked
		/// for. On any failure it shows a message box and then throws.
		/// </summary>
		public static Guid GetGuid( Type type )
		{
			// Both failure sources, the dictionary lookup and the Guid parse, sit inside this try,
			// so one catch reports either of them.
			try
			{
				// The dictionary indexer throws KeyNotFoundException for a type with no entry. The
				// Guid string constructor throws FormatException for text it cannot parse. It
				// accepts both the braced form and the bare hyphenated form, and the table uses
				// both.
				return new Guid( _typeGuids[type] );
			}
			catch (Exception ex)
			{
				// Tells a parse failure apart from every other failure so the message can say
				// which one happened; only FormatException takes this branch.
				if ( ex is FormatException )
				{
					// Reports a bad GUID string for the type; the exception text is left out
					// because the message alone names the cause.
					MessageBox.Show( "The GUID format was wrong for the class " + type.ToShortString() + " (in VersionSpecificConstants.cs)" );
				}
				else
				{
					// Covers a missing entry and any other exception; the full exception text is
					// appended after a blank line so its type and stack can be read in the box.
					MessageBox.Show( "A GUID was not found for the class " + type.ToShortString()
					                 + " (in VersionSpecificConstants.cs)\n\n" + ex );
				}
				// MessageBox.Show blocks until the user closes the box, so this throw comes only
				// after that. The caller receives a plain Exception with this message, not the
				// KeyNotFoundException or FormatException raised above.
				throw new Exception( "The correct GUID was not found for the class " + type.ToShortString() + " (in VersionSpecificConstants.cs)" );
			}
		}
		
		/// <summary>
		/// Returns a GUID whose first bytes are XORed with the ASCII bytes of the link's version
		/// string, so one base GUID gives distinct values for distinct version strings. Applying it
		/// twice with the same version gives back the input, because XOR undoes itself. An empty
		/// version string leaves the GUID unchanged.
		/// </summary>
		private static Guid GetTSVersionSpecificGuid( Guid guid )
		{
			// XOR the leading bytes with the ascii characters of the Tekla version
			byte[] guidBytes = guid.ToByteArray();
			// Encoding.ASCII yields one byte per character and replaces any non-ASCII character
			// with '?', so the loop runs once per character of the version string.
			byte[] versionChars = Encoding.ASCII.GetBytes( GrasshopperTeklaLinkInfo.LinkTsVersion );
			// Only the first versionChars.Length bytes of the 16-byte array change; the rest keep
			// their values. The order is that of ToByteArray, whose first four bytes hold the
			// first group of the GUID in little-endian order. For "{7e4a6743-...}" the array
			// starts 0x43, 0x67, 0x4a, 0x7e, so the first character is mixed into 0x43, not into
			// 0x7e.
			for ( int i = 0; i < versionChars.Length; i++ )
			{
				// Byte-wise XOR, cast back to byte because C# widens the operands to int. Example:
				// if byte 0 is 0x43 and the first character is '2' (0x32), the new byte is 0x43 ^
				// 0x32 = 0x71.
				guidBytes[i] = ( byte ) ( guidBytes[i] ^ versionChars[i] );
			}
			// Builds the result from the changed bytes using the same byte order ToByteArray
			// produced, so the bytes left untouched come back at the same positions in the new
			// GUID.
			return new Guid( guidBytes );
		}
		
		/// <summary>
		/// Table from class type to GUID string, read only by GetGuid. The collection initializer
		/// calls Add for each entry, so listing a type twice throws while the class is being
		/// initialized, and every member of the class then fails with TypeInitializationException.
		/// Each entry stands alone: Grasshopper's own types, current plugin classes and the
		/// OBSOLETE classes are looked up the same way. Each GUID string is parsed only when its
		/// type is requested.
		/// </summary>
		private static Dictionary<Type, string> _typeGuids = new Dictionary<Type, string>
			                                               {
				{typeof( TeklaLinkControlComponent ), "{7e4a6743-ab1f-4e80-8e31-694de5d0c513}"},
				{typeof( FeedbackComponent ), "{6d1dce1c-d160-4e8e-a1cc-4352cd754aa1}"},


				// param guids
				{typeof( TeklaPointParam ), "{e46dc012-fb70-40c6-bb75-c24cc72d32f0}"},
				{typeof( TeklaLineParam ), "{040167cd-a7ea-4604-83c7-f679a714ba3b}"},
				{typeof( TeklaPolylineParam ), "{010be7b1-462e-499d-b012-6deae1bc4070}"},
				{typeof( TeklaFaceParam ), "{1158b378-686f-4d5a-84a7-3678aea13bed}"},
				{typeof( TeklaModelObjectParam ), "d6ccabc3-d5d5-45ed-bd4d-f37da1d0388f"},
				{typeof( TeklaBeamParam ), "4e026456-b6d2-449d-b059-646039abc3a0"},
				{typeof( TeklaPlateParam ), "09cd5b6b-86cd-41b5-80d5-741307d81f4c"},
				{typeof( TeklaItemParam ), "488252f8-dda3-42ae-933c-53df3a03032d"},
				{typeof( TeklaRebarParam ), "9e36149e-d716-42ca-873b-a62995e35d49"},
				{typeof( TeklaComponentParam ), "ecc1a8eb-b217-432a-974f-df1833990ba4"},
				{typeof( TeklaControlObjectParam ), "{73fe328d-7a85-4fdc-89d9-a498f445f1d3}"},
				{typeof( TeklaControlCircleParam ), "{e47d8874-a6ec-47f1-a9f9-d942efbff042}"},
				{typeof( TeklaControlLineParam ), "{6456a82b-791f-43dd-be65-cd666c7baf2f}"},
				{typeof( TeklaControlPlaneParam ), "{e853c66d-20d8-4f11-b76d-1dfbf0994c3f}"},
				{typeof( TeklaControlPointParam ), "{32c0ed3d-ab54-4eb6-bc60-eb0ebd873996}"},
				{typeof( TeklaControlArcParam ), "{c042c8d3-1b59-4049-97af-c6a864f68639}"},
				{typeof( TeklaControlPolycurveParam ), "{82d1b4aa-de8d-4f6c-b6db-8b91ecdd25f9}"},
				{typeof( ObjectPipeline ), "{0a804aee-82e7-4c9e-90d6-edf6aa58abe4}"},
				{typeof( GetObjectByGuid ), "{80546827-7a7d-4466-a55f-5452b1453d07}"},
				{typeof( PositionParam ), "{4be8ead2-02a7-45e6-900f-859ea43f6b49}"},
				// Grasshopper's own objects, the default sources and recipients of some params
				{typeof( Grasshopper.Kernel.Special.GH_Panel ), "{59e0b89a-e487-49f8-bab8-b5bab16be14c}"},
				{typeof( Grasshopper.Kernel.Parameters.Param_GenericObject ), "{8ec86459-bf01-4409-baee-174d0d2b13d0}"},
				{typeof( Grasshopper.Kernel.Types.GH_Point ), "{fbac3e32-f100-4292-8692-77240a42fd1a}"},

				// component guids
				{typeof( CreateSteelBeamComponent ), "{315cc04f-f19b-419f-81a2-a0c7e1268e00}"},
				{typeof( CreateSteelBeam2PtComponent ), "{d567c328-d92e-4c7e-9d68-16eb7d1183c3}"},
				{typeof( CreateSteelColumnComponent ), "{ce43e38b-7e8b-41c0-befe-8ebe8310f1fc}"},
				{typeof( CreatePlateComponent ), "{f0f6df22-1e75-4f51-ae72-e665f82d8e1a}"},
				{typeof( CreateBentPlateComponent ), "{b0519135-7449-4987-8244-e3cd8ef93953}"},
				{typeof( CreateLoftedPlateComponent ), "{2d7e1b1c-083f-4c13-a1b7-f5709e338fd8}"},
				{typeof( CreateSteelItemComponent ), "{e86f7db5-3d05-4df5-8f98-7eef38f4c8da}"},
				{typeof( CreateAssemblyComponent ), "{ad5e3e29-610f-45d2-98f3-a5180b610ff5}"},
				{typeof( CreateWeldComponent ), "{2474c0c8-9e9e-49a5-b384-c6a21f4a1099}"},
				{typeof( CreateBoltComponent ), "{64e6d43c-ad05-4f0b-873b-6db92b79c0e0}"},
				
				{typeof( CreateConcreteBeamComponent ), "{4ce72f9a-dfb8-4a45-a7d0-d7aefe0a3edf}"},
				{typeof( CreateConcreteBeam2PtComponent ), "{d8198eb5-fd51-436b-81b0-ee4a02dbe95c}"},
				{typeof( CreateConcreteColumnComponent ), "{93ef73a2-0a25-494d-b082-a217336bf0ce}"},
				{typeof( CreatePanelComponent ), "{b3cb46c9-f7b4-4329-876a-92dff356ddf9}"},
				{typeof( CreateSlabComponent ), "{fbecd667-763d-4a46-b8e9-2246cb133b6f}"},
				{typeof( CreateLoftedSlabComponent ), "{d29191af-6ffa-45c4-bf04-f8be8f43ab3c}"},
				{typeof( CreatePadFootingComponent ), "{590bdf65-2ca5-4383-8f82-a98851e00d13}"},
				{typeof( CreateStripFootingComponent ), "{afac7ef0-cb54-49b3-8fcc-314691e40ca6}"},
				{typeof( CreateConcreteItemComponent ), "{2a85409a-3ee3-483f-b63d-e83fdb7228ba}"},
				{typeof( CreateCastUnitComponent ), "{f04d6413-b5fe-4254-862c-095208e4859f}"},
				
				{typeof( CreateSingleRebarComponent ), "{fbfbd0a2-443d-4ce6-a670-22827a68afe3}"},
				{typeof( CreateRebarGroupComponent ), "{27bbfe44-7210-4fac-bc8f-cb287669a9c7}"},
				{typeof( CreateRebarSetComponent ), "{4f9fd3ea-4fb2-43c3-93c7-4a673dba0ad8}"},
				{typeof( CreateRebarSetEndDetailComponent ), "{253e3d87-453f-4cd8-b414-98c9cf7c7e1b}"},
				{typeof( CreateRebarSetSplitterComponent ), "{b1dee5a9-321c-497d-8258-e5c2c743705b}"},
				{typeof( CreateRebarSetPropertyModifierComponent ), "{e16da71f-2f7f-45ab-bbb0-8ef1db0bf3cd}"},

				{typeof( ExtrudeBeamsComponent ), "{570987fc-fec4-4d3c-b63b-1f08c9428ab0}"},
				{typeof( CreateBooleanAddComponent ), "{84a341b7-0128-430b-a8cf-6e84594fc20c}"},
				{typeof( CreateBooleanCutComponent ), "{f4af5ca9-ea3a-489a-a242-d6f3be837e63}"},
				{typeof( CreateCutPlaneComponent ), "{82086d95-a282-455c-b15e-1652d6474234}"},
				{typeof( CreateFittingComponent ), "{f9864c50-61fe-481b-9a80-a0a61d608a13}"},
				{typeof( CreateCornerChamferComponent ), "{dd56dd93-3ae5-4f83-8c83-cb2e6dd5fb34}"},
				{typeof( CreateEdgeChamferComponent ), "{010409c7-4d34-4c2c-a200-a03f650ec565}"},
				{typeof( SplitBeamComponent ), "{5c5c1d3c-f351-4a35-a94e-80ca2f5bcca5}"},
				
				{typeof( CreateComponentComponent ), "{4a819255-ced4-433c-92fc-5a5b874192e0}"},
				{typeof( CreateGridComponent ), "{6048854f-ccd0-4488-8e03-78d5d8f2e288}"},
				{typeof( CreateGridPlaneComponent ), "{1fd09e8e-758f-4869-ae36-c700538435e5}"},
				{typeof( CreateConstructionObjectComponent ), "{c3d86602-2945-4bda-b0b0-66b6505acf74}"},
				{typeof( SetBasePointComponent ), "{cde1b14a-abe2-4e53-904b-6674db073715}"},
				{typeof( CreateBasePointComponent ), "{88b73116-8f02-49d1-9271-72620a282b65}"},
				{typeof( PointDisplayComponent ), "{08fd47fb-5045-4455-8552-6ea62fec674d}"},
				{typeof( TextDisplayComponent ), "{a00dc2fb-4fed-4246-8efd-340c5fd90259}"},
				{typeof( PolylineDisplayComponent ), "{e284152b-41f8-4299-a6c0-86b2ec7ffc62}"},
				{typeof( MeshDisplayComponent ), "{c9916c36-0c6c-4264-aab9-11c0b588c585}"},
				{typeof( ColorDisplayComponent ), "{f016affa-45aa-437f-8ca7-4c3095d8bfb4}"},
				{typeof( DistanceDisplayComponent ), "{5fcd58dc-be69-429b-b936-370e0a90fc04}"},
				
				{typeof( CreateSurfaceTreatmentComponent ), "{51000bc5-0a86-4ff9-971d-06c72c36ccf0}"},
				{typeof( CreateSurfaceObjectComponent ), "{83dcc252-c7a5-4bef-966a-3b275c9be108}"},

				{typeof( ProfileCatalogComponent ), "{1ff72490-551c-4d32-a49d-308042f5971d}"},
				{typeof( MaterialCatalogComponent ), "{ff3e5629-595e-4898-92ea-a3968e061004}"},
				{typeof( ShapeCatalogComponent ), "{a6a453bd-f9f7-4c95-9d1e-3cbd25d8dbb2}"},
				{typeof( ComponentCatalogComponent ), "{7da2fccf-1d8f-4d6a-9b93-4b375eaa0c82}"},
				{typeof( ReinforcementCatalogComponent ), "{2c7ac5d2-3cc0-4014-b20f-642ab0106941}"},
				{typeof( PropertyCatalogComponent ), "{0c4a3695-ab18-40e2-aae1-0e4282561e7d}"},
				{typeof( PhaseCatalogComponent ), "{f48e8ed3-43ad-483a-84a0-6a8727fc490f}"},
				{typeof( BoltCatalogComponent ), "{51ddc7c9-ca3b-41bc-bb33-7ca22ad82c41}"},
				{typeof( AutoValueListComponent ), "{054617f8-e23a-4d70-8965-ee6a22453c10}"},

				{typeof( PartAttributesComponent ), "{d410b7dd-1cde-47ea-86a0-38bff11105e6}"},
				{typeof( PositionComponent ), "{0801cc85-70cd-41e6-b061-9808f09410a8}"},
				{typeof( NumberingAttributesComponent ), "{93462f36-5abd-48ee-bffd-48fe586dc56a}"},
				{typeof( DeformingAttributesComponent ), "{deec9ed5-494b-4592-9115-a238cab743b5}"},
				{typeof( RebarAttributesComponent ), "{0320fb37-4f78-4c24-bcad-27e44162b59c}"},
				{typeof( RebarGroupAttributesComponent ), "{c437a6e1-b6f9-4483-add4-184fbb91deb6}"},
				{typeof( CoverAttributesComponent ), "{8e1999d9-983b-4b04-a0ca-1ac0c00402a4}"},
				{typeof( HookAttributesComponent ), "{91672d2e-86f5-4a8e-9b04-4276b127dfdc}"},
				{typeof( HooksAttributesComponent ), "{c8151196-6f3b-495f-b4bd-bad73f83f64f}"},
				{typeof( GuidelineAttributesComponent ), "{23b3cfb4-b5a1-45be-b294-cac5264d3958}"},
				{typeof( SurfaceAttributesComponent ), "{6a0f39ee-1202-4b75-8499-e22b783579cf}"},
				{typeof( CrankingAttributesComponent ), "{34fd5c11-a390-4aa9-b113-8c7e6adcf9ff}"},
				{typeof( LappingAttributesComponent ), "{f6941683-1231-47a5-b68a-2bdffb158820}"},
				{typeof( EndDetailAttributesComponent ), "{d40972c5-9769-4059-b85d-9d6f86f52cb2}"},
				{typeof( SplitterAttributesComponent ), "{d83429eb-9879-408d-9d1c-041c9fd6510e}"},
				{typeof( PropertyModifierAttributesComponent ), "{0093ea6f-08da-4532-97e6-0d30daba093e}"},

				{typeof( WeldCommonAttributesComponent ), "{17340c66-5616-4772-9c63-10f0b4d46ff4}"},
				{typeof( WeldAttributesComponent ), "{46c9c16a-772e-4528-b1de-e60e2574b29a}"},
				{typeof( WeldTailInformationAttributesComponent ), "{42703735-3a14-461e-9a57-9eda4c7b5690}"},
				{typeof( BoltAttributesComponent ), "{8852dafc-d067-4e38-9dee-1302fd258db8}"},
				{typeof( BoltGroupAttributesComponent ), "1c6172f9-c7ee-4883-8131-e18236a7911f"},
				{typeof( BoltHoleAttributesComponent ), "c2b32a3e-d161-47f7-a276-9e7207feb376"},
				{typeof( BoltPositionComponent ), "984217d5-cb05-46a0-9534-67fdd29ada0e"},

				{typeof( ComponentInputComponent ), "{a4c0381c-d1c2-46d1-a555-e9483937575d}"},
				{typeof( CalculateRotationComponent ), "{de181fd1-3605-4fe7-a528-f2fb73f139d6}"},
				{typeof( ConstructUDAComponent ), "{02db6b93-d17f-40e3-8a15-64ebfa4a4b62}"},
				{typeof( CreateProfileComponent ), "{6ed3a0c4-4b88-4013-8134-d0f88a2b052e}"},
				{typeof( CreateProfileMultiSectionComponent ), "{57d24b37-9275-4dce-a5de-678abe852992}"},
				{typeof( ChamferAttributesComponent ), "{60f05eda-7b02-4c43-a44a-12018eb0516d}"},
				{typeof( CreateFilterComponent ), "{012782fd-3357-44ef-a884-a03599e66de6}"},
				{typeof( CreateShapeComponent ), "{0b5ec3f8-1762-4afd-884f-99da6015a91d}"},

				{typeof( DeconstructAssemblyComponent ), "{fc10b6ed-b76a-4f82-9c28-f6d8a582245d}"},
				{typeof( DeconstructBeamComponent ), "{c99514f3-fc04-42ef-adcf-1ea5583ccc24}"},
				{typeof( DeconstructPlateComponent ), "{ddaea4de-2786-4eb9-a537-713c590489cc}"},
				{typeof( DeconstructItemComponent ), "{071f4250-09f8-441c-b7b5-7d4101008367}"},
				{typeof( DeconstructComponentComponent ), "{0f322ede-20cb-447e-b802-91fe7b399a8a}"},
				{typeof( ExpandPartAttributesComponent ), "{1bdb9321-bd02-4fb7-b723-90179f38d861}"},
				{typeof( ExpandPositionComponent ), "{2fada49f-02ff-4598-b757-f47bdeefbcb3}"},
				{typeof( ExpandNumberingAttributesComponent ), "{90606710-c8ff-4ffe-8f45-9b400fae852f}"},
				{typeof( ExpandDeformingAttributesComponent ), "{c277dbec-a813-48e8-a166-115157afe838}"},
				{typeof( ExpandUDAsComponent ), "{46122eef-34e9-4942-ba00-c57da6a13f71}"},
				{typeof( ExpandObjectPropertiesComponent ), "{db72f603-a17c-4d3f-9a6d-59b5f7d642e3}"},

				{typeof( GetFatherComponent ), "{b206b3c6-cb1e-4594-a05a-55b11b8d43f2}"},
				{typeof( GetChildrenComponent ), "{e575df27-0596-4d4b-b8d9-660c45654433}"},
				{typeof( GetAssemblyComponent ), "{c448dddd-502b-4cd3-b4f2-96be31e4fa12}"},
				{typeof( GetAllUDAsComponent ), "{bc410fd7-ec2c-4057-a435-0e9851541b7d}"},
				{typeof( GetUDAValueComponent ), "{2b9386bf-9480-4301-a3ba-90fc2b11e236}"},
				{typeof( GetReportPropertyComponent ), "{cc0f6b98-82ef-44d1-898b-3eb842482259}"},
				{typeof( GetCoordinateSystemComponent ), "{9fca9dcf-d82a-42fe-89eb-2ccd6dd72cea}"},
				{typeof( GetPhaseComponent ), "{10a3a373-93ba-464e-9693-493815eee457}"},
				{typeof( ConvertToBrepComponent ), "{f53feeb1-bb42-4dd4-b61a-ff8c2d1f6533}"},
				{typeof( ConvertToMeshComponent ), "{5c1dea82-e9eb-42fa-a317-bf4961b13fb1}"},
				{typeof( BoundingBoxComponent ), "{1025c614-6759-4776-aa29-44e61881911d}"},
				{typeof( ProfileContour ), "{5c72aea8-7532-49dd-92d7-2b97013bd2a0}"},
				{typeof( GetFilterExpressionComponent ), "{19fdd2a3-26e4-4ac0-ae66-e478a7fed3b1}"},

				{typeof( SetUDAComponent ), "{7bc738f5-cb51-455e-893e-c5aa5b3383da}"},
				{typeof( SetPhaseComponent ), "{1a87dac6-3148-46da-a324-d69e4e28c83d}"},
				{typeof( SetComponentAttributeComponent ), "{21051007-b228-4995-a1f4-69a1acc88b5c}"},

				// modify components
				{typeof( ModifyBeamComponent ), "{e0876c9c-bf8a-4233-b498-56c171d730f4}"},
				{typeof( ModifyBentPlateComponent ), "{732b6252-e890-48d6-bb2d-afffb363235a}"},
				{typeof( ModifyLoftedPlateComponent ), "{7099044b-e90d-40a5-93c7-06c74e6cd4d7}"},
				{typeof( ModifyPlateComponent ), "{1f165497-1577-4a85-ada3-ec8b2b908264}"},
				{typeof( ModifyItemComponent ), "{7cbcdca8-221a-4eba-be39-62d3044bc87e}"},
				{typeof( ModifySingleRebarComponent ), "{69042674-aedc-4430-b4c5-7ea36e587163}"},
				{typeof( ModifyRebarGroupComponent ), "{49afd2db-26f6-48b0-aaad-afeefb2e2924}"},
				{typeof( ModifyBoltComponent ), "{eac294be-7300-4556-b805-9d016a43bea0}"},
				{typeof( AddToAssemblyComponent ), "{f809553b-1e49-44d8-b3cc-2baca65ac1ab}"},

				// obsolete components
				{typeof( CalculateRotationComponentOBSOLETE ), "{2cc35ff4-4dd1-41dc-a596-b0bc61f54fc4}"},
				{typeof( BoltAttributesComponentOBSOLETE ), "2abe8ded-f9be-4d09-bfe3-845475aca9d2" },
				{typeof( BoundingBoxComponentOBSOLETE ), "{fc89a996-4d9f-4877-a346-df8e9192cfbd}"},
				{typeof( ComponentInputComponentOBSOLETE ), "{d586928c-cfe9-412e-8904-3ed54f358660}"},
				{typeof( ConvertToBrepComponentOBSOLETE ), "{34e58dc0-4fbf-490e-9b8c-7af33fe655c5}"},
				{typeof( ConvertToMeshComponentOBSOLETE ), "{44b0ee28-ca2a-4247-8052-16a7bca72be0}"},
				{typeof( CreateBoltComponentOBSOLETE ), "b87bceac-7f0a-420e-b7eb-591ceb50ffc1" },
				{typeof( CreateBooleanAddComponentOBSOLETE ), "{af47c53d-3c1f-418f-95c6-347602807433}"},
				{typeof( CreateBooleanCutComponentOBSOLETE ), "{6bd0c6ec-5737-4db4-9f26-25e93b16063c}"},
				{typeof( CreateComponentComponentExpandedOBSOLETE ), "{ac888c0a-07c2-4132-8ac5-36ccc1b25d54}"},
				{typeof( CreateComponentComponentOBSOLETE ), "{69b50536-39da-4b1e-9a3e-3a9ae96a843a}"},
				{typeof( CreateComponentComponentOBSOLETE2 ), "{6845f77f-14ab-4f65-8675-4684790c89a1}"},
				{typeof( CreateComponentComponentOBSOLETE3 ), "{da0fc5ca-21f4-4b6a-87bf-67a5ea5afd47}"},
				{typeof( CreateConcreteItemComponentOBSOLETE ), "{019838a6-e941-4c23-bb90-6feea690e27d}"},
				{typeof( CreateConcreteItemComponentOBSOLETE2 ), "{7ee379e2-7c5a-4fed-952c-45a46dedb0b5}"},
				{typeof( CreateCutPlaneComponentOBSOLETE ), "{8df60b93-b624-4f0c-8ca7-9ccaf6002863}"},
				{typeof( CreateFittingComponentOBSOLETE ), "{2a509a05-732b-4c0d-bae8-821e9fc7c7f9}"},
				{typeof( CreateFittingComponentOBSOLETE2), "{6996ce9e-2858-4435-b705-bd0b6ffeb2df}"},
				{typeof( CreateGridComponentOBSOLETE ), "{b2d74102-372b-4603-bb3d-494e2bc1199a}"},
				{typeof( CreateGridComponentOBSOLETE2 ), "{2663726f-768e-4a66-b432-3bd5745930b9}"},
				{typeof( CreatePlateComponentOBSOLETE ), "{b85e16e9-e985-4ce1-9bb1-08d2c72d8a90}"},
				{typeof( CreateProfileComponentOBSOLETE ), "{4ce806e1-08f0-414c-ae70-1fe06a129462}"},
				{typeof( CreateRebarSetComponentOBSOLETE ), "{27bbfe44-7210-4fac-bc8f-cb287669a9c6}"},
				{typeof( CreateShapeComponentOBSOLETE ), "{661e2749-ff94-4be5-b2b3-2720b9ebfc16}"},
				{typeof( CreateSlabComponentOBSOLETE ), "{c9da7493-e0b1-40e8-8291-4b49ed9e2d98}"},
				{typeof( CreateSteelItemComponentOBSOLETE ), "{2d93db77-5f6c-4407-8ea4-b8df0a9435ad}"},
				{typeof( CreateSteelItemComponentOBSOLETE2 ), "{786b4ad8-dd42-40aa-9813-00bd49671b18}"},
				{typeof( DeconstructComponentComponentOBSOLETE ), "{1fe9b43e-b8f6-44dc-b6f8-4907334d7624}"},
				{typeof( DeconstructItemComponentOBSOLETE ), "{5f809952-7bb4-4ed7-a7df-ce0bc7302d47}"},
				{typeof( DeconstructItemComponentOBSOLETE2 ), "{939e8174-b91c-4de9-bffd-2ae2cb4a2ad7}"},
				{typeof( ExpandObjectPropertiesComponentOBSOLETE ), "{40f002bd-f44b-4213-b6fa-09f9c4756668}"},
				{typeof( GetBeamComponentOBSOLETE ), "{ab8579aa-7304-4730-b497-2f06a01822cb}"},
				{typeof( GetComponentComponentOBSOLETE ), "{64c96a8a-d73e-428f-9fba-bd80ee297a20}"},
				{typeof( GetItemComponentOBSOLETE ), "{5e476d0c-5f02-4637-a9a2-eb2c15d23a9b}"},
				{typeof( GetModelObjectComponentOBSOLETE ), "{7bdbb9b8-9adb-4bbc-b779-281a8555e2e6}"},
				{typeof( GetPlateComponentOBSOLETE ), "{4e1b9415-f9f6-4102-80c1-02b83d7ef270}"},
				{typeof( GetPointComponentOBSOLETE ), "{510fdda8-01a8-45e5-9d1d-b49d99934943}"},
				{typeof( GetReportPropertyComponentOBSOLETE ), "{859c484b-e87e-44d8-83c2-e2ce1f7ccd6a}"},
				{typeof( GuidelineAttributesComponentOBSOLETE ), "{c437a6e1-b6f9-4483-add4-184fbb91deb7}"},
				{typeof( HookAttributesComponentOBSOLETE ), "{d2d9357e-7942-413f-950c-0c853e5b6814}"},
				{typeof( HooksAttributesComponentOBSOLETE ), "{05d025dc-0923-4e0b-8935-4dc00d33c28d}"},
				{typeof( ObjectPipelineOBSOLETE ), "{8ef06495-4bbc-4085-9d5c-35e8192d17cf}"},
				{typeof( ObjectPipelineOBSOLETE2 ), "{f117f9ce-6167-4515-8035-f1ffdcbbeac6}"},
				{typeof( PositionComponentOBSOLETE ), "{5171b2f2-a02a-4ff1-b228-f4b77efef271}"},
				{typeof( ProfileContourOBSOLETE ), "{f92b63b7-5d8a-4376-b0a7-42609fd91224}"},
				{typeof( ProfileContourOBSOLETE2 ), "{926ba09d-0f33-414d-b81b-2ec1b43eeb20}"},
				{typeof( ProfileContourOBSOLETE3 ), "{393ce631-f0a7-4b22-b49f-198255d565a6}"},
				{typeof( ProfileContourOBSOLETE4 ), "{fbe8eb90-1b57-43fe-a13b-991da7e8adb7}"},
				{typeof( RebarGroupAttributesComponentOBSOLETE ), "{28437c65-7e73-482d-a749-cb731851ebae}"},
				{typeof( SetComponentAttributeComponentOBSOLETE ), "{56e776a9-227d-48c7-a22b-e1cd91da923a}"},
				{typeof( SurfaceAttributesComponentOBSOLETE ), "{9341a460-a522-4862-913c-aef09eb5b3bb}"},
				{typeof( WeldAttributesComponentOBSOLETE ), "{2195d03f-09c9-4f2a-b5ef-fed1313c7488}"}
			};
	}
}
