namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using System;
	using System.Drawing;
	using Microsoft.DirectX.Direct3D;

	/// <summary>
	/// LastState is not a state but equals 6, the number of states before it.
	/// </summary>
	public enum ControlState : int
	{
		Normal = 0,
		Disabled,
		Hidden,
		Focus,
		MouseOver,
		Pressed,
		LastState
	};   


	/// <summary>
	/// Dialog control types
	/// </summary>
	// ControlTypes
	public enum ControlType : int
	{
		StaticText=0,
		Button,
		CheckBox,
		RadioButton,
		ComboBox,
		Slider,
		ListBox,
		EditBox,
		Scrollbar,
		PictButton,
		Image
	};

	/// <summary>
	/// Dialog control element holder
	/// </summary>
	public struct ElementHolder
	{
		// Type of control (Button, Static, etc.)
		public ControlType ControlType;
		// Index 
		public uint ElementIndex;
		// Pointer to the element itself
		public Element Element;
	}      
      
	/// <summary>
	/// ComboBoxItem structure for Dialog class
	/// </summary>
	public struct ComboBoxItem
	{
		public string ItemText; // The element's text
		public object ItemData; // Item's data
		public Rectangle ItemRect; // The element's current location 
		public bool IsItemVisible; // Whether this element is shown in the Combo box
	};

	/// <summary>
	/// ListBoxItem structure for Dialog class
	/// </summary>
	public struct ListBoxItem
	{
		public string ItemText; // Text
		public object ItemData; // Data
		public Rectangle ItemRect; // Rectangle representing element location on screen
		public bool IsItemSelected; // Whether this element is selected
	};

	/// <summary>
	/// Listbox style enum
	/// </summary>
	public enum ListBoxStyle : int
	{
		SingleSelection=0,
		Multiselection
	};

	// This structure is used to represent a conflict  in the enumeration process.
	// Since the runtime cannot reject a set of criteria due to depth and multisample
	// format conflict, the app must do so after the enumeration process is complete.
	// It stores the depth format and multisample type of a DepthStencil format.
	public struct EnumDepthStencilMultisampleConflict
	{
		public DepthFormat DepthStencilFormat;
		public MultiSampleType MultisampleType;
	};
}
