/*
 * Serializable shapes of the form mini-view's response. Items are declared by their base class, so
 * KnownType registers the three concrete item kinds. These are plain widget data, a primary list
 * of raw values, and a list of selectable entities in which Enabled marks membership.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALRIBEX.LANVARO.UI.Widget;

namespace CALRIBEX.LANVARO.UI.MiniView {
  [KnownType(typeof(FormMiniViewPrimaryListDataItem))]
  [KnownType(typeof(FormMiniViewDataItem))]
  [KnownType(typeof(FormMiniViewListDataItem))]
  public class FormMiniViewDataItemBase {
    public string Label {
      get;
      set;
    }
    public string Name {
      get;
      set;
    }
  }

  public class FormMiniViewDataItem: FormMiniViewDataItemBase {
    public FormMiniViewDataItem()
      : base() {
    }

    public FormMiniViewDataItem(string name, string label)
      : this() {
      this.Name=name;
      this.Label=label;
    }
    public FormWidgetData Data {
      get;
      set;
    }
  }

  public class FormMiniViewListDataItemItem {
    public Guid ID {
      get;
      set;
    }
    public string Name {
      get;
      set;
    }
    public bool Enabled {
      get;
      set;
    }
  }

  public class FormMiniViewPrimaryListDataItem: FormMiniViewDataItemBase {
    /// <summary>
    /// ArrayList holds the primary collection's values untyped, as they were returned.
    /// </summary>
    public ArrayList Items {
      get;
      set;
    }
  }

  public class FormMiniViewListDataItem: FormMiniViewDataItemBase {
    public List<FormMiniViewListDataItemItem> Items {
      get;
      set;
    }
  }

  public class FormMiniViewData: MiniViewData {
    public List<FormMiniViewDataItemBase> Items {
      get;
      set;
    }
    public string DefaultItem {
      get;
      set;
    }
  }
}
