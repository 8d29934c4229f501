/*
 * An XML-serializable main-menu model in which a page holds groups and items, and groups hold
 * items. Every node carries a name, a display text and an SVG image URI, which becomes a
 * DevExpress image when it is read. A page saves itself with XmlSerializer and loads a new
 * instance from a file. Menu items store their target types as full-name strings in the XML.
 * AddItem filters items against a list of allowed types.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Framework.Functions;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Framework.Win.Objects {
	public class MainMenuPage : MainMenuBase {
		public List<MainMenuGroup> Groups { get; set; } = [];
		public List<MainMenuItem> Items { get; set; } = [];

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor on each serialized class.
		/// </summary>
		public MainMenuPage() { }
		public MainMenuPage(string name, string text, string svgImageUri = null) : base(name, text, svgImageUri) {
		}

		public void Save(string fullPath) {

			// The serializer is built for the runtime type, so a derived page is written with its
			// own type as the root.
			XmlSerializer serializer = new(GetType());
			if(!Directory.Exists(Path.GetDirectoryName(fullPath))) {
				Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
			}
			// Any existing file is overwritten.
			using(StreamWriter writer = new(fullPath)) {
				serializer.Serialize(writer, this);
			}
		}
		/// <summary>
		/// Leaves this instance untouched and returns a new one. If the file is missing, the result
		/// is an empty base MainMenuPage even when Load is called on a derived type.
		/// </summary>
		public virtual MainMenuPage Load(string fullPath) {
			XmlSerializer serializer = new(GetType());
			MainMenuPage menu = new();
			if(File.Exists(fullPath)) {
				using(XmlReader reader = XmlReader.Create(fullPath)) {
					menu = (MainMenuPage)serializer.Deserialize(reader);
				}
			}
			return menu;
		}
	}
	public class MainMenuGroup : MainMenuItemBase {

		public MainMenuGroup() { }
		public MainMenuGroup(string name, string text, string svgImageUri = null) : base(name, text, svgImageUri) {
		}
	}
	public class MainMenuItem : MainMenuItemBase {

		/// <summary>
		/// Type cannot be XML-serialized, so only TagString below is written, holding the type's
		/// full name under the element "Tag". A null Tag writes no element, so the setter does not
		/// run on load.
		/// </summary>
		[XmlIgnore]
		public Type? Tag { get; set; }
		[XmlElement("Tag")]
		public string TagString {
			get => Tag?.FullName;
			set => Tag = value.GetTypeFromExactString();
		}
		[XmlIgnore]
		public Type? Parameter { get; set; }
		[XmlElement("Parameter")]
		public string ParameterString {
			get => Parameter?.FullName;
			set => Parameter = value.GetTypeFromExactString();
		}

		public MainMenuItem() { }
		public MainMenuItem(string name, string text, Type tag = null, string svgImageUri = null, Type parameter = null) : base(name, text, svgImageUri) {
			Tag = tag;
			Parameter = parameter;
		}
		/// <summary>
		/// Takes its name, caption and image from the given type. The type itself is not stored;
		/// tag is separate and Parameter stays null.
		/// </summary>
		public MainMenuItem(Type type, Type tag = null) : this(
			type.Name,
			type.GetCaption(),
			tag,
			type.GetClassSettings()?.SvgImage) {
		}
	}

	public class MainMenuItemBase : MainMenuBase {
		public List<MainMenuItem> Items { get; set; } = [];

		public MainMenuItemBase() { }
		public MainMenuItemBase(string name, string text = "", string svgImageUri = null) : base(name, text, svgImageUri) {
		}

		/// <summary>
		/// An item with a null Tag is always added. An item with a typed Tag is added only if
		/// allowedTypes contains that type; otherwise it is silently skipped.
		/// </summary>
		public void AddItem(MainMenuItem item, List<Type> allowedTypes) {
			Type itemType = item.Tag;
			if(itemType != null && !allowedTypes.Contains(itemType)) {
				return;
			}

			Items.Add(item);
		}
	}
	public class MainMenuBase {
		public string Name { get; set; }
		public string Text { get; set; }
		public string? SvgImageUri { get; set; }
		/// <summary>
		/// Built again from SvgImageUri on every read; only the URI is persisted.
		/// </summary>
		[XmlIgnore]
		public DevExpress.Utils.Svg.SvgImage? SvgImage => ImageFunctions.GetDevExpressSVGImage(SvgImageUri);

		public MainMenuBase() { }
		public MainMenuBase(string name, string text = "", string svgImageUri = null) {
			Name = name;
			Text = text;
			SvgImageUri = svgImageUri;

		}
		public override string ToString() {
			return Text;
		}
	}
}
