/*
 * Builds the "Instellingen" detail mini-view: a form over the navigation class's relations whose
 * context type is MiniViewContent or MiniViewListFlagsContent. Each relation becomes one item
 * shaped by its kind. Primary related collections list their current values, and related
 * collections list every stored entity of the related type with a membership flag. Other related
 * mappings carry form widget data. The first item's name becomes DefaultItem. Validate shows the
 * mini-view only when some such relation's pointer has any authorization.
 */
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.LANVARO.UI.Attribute;
using CALRIBEX.LANVARO.UI.Control;
using CALRIBEX.LANVARO.UI.Control.Attribute;
using CALRIBEX.LANVARO.UI.Control.Input;
using CALRIBEX.LANVARO.UI.Widget;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CALRIBEX.LANVARO.UI.MiniView
{
    [DetailMiniView(typeof(Object), "Instellingen", Priority = -99, ResponseType = typeof(FormMiniViewData))]
    [EmbeddedCssFile("MiniView/FormMiniView.css")]
    [ScriptDescriptor("CALRIBEX.LANVARO.UI.MiniView.FormMiniView")]
    [DependentType(typeof(CompactCalendar))]
    [ScriptReference("~/Scripts/MiniView/FormMiniView.js", Order = 1)]
    [DependentType(typeof(FlagsControl2))]
    public class FormMiniView : MiniView
    {
        public override MiniViewData GetData(global::CALRIBEX.ASF.ContentPointer pointer, Object instance)
        {
            var minidata = new FormMiniViewData();
            minidata.Items = new List<FormMiniViewDataItemBase>();

            // With no instance, a new one of the mapping's content type is created, given defaults
            // if it is an entity, and narrowed to the navigation path, so the form still has
            // values to read.
            if (instance == null)
            {
                instance = Activator.CreateInstance(((Mapping)pointer.Mapping).ContentType);

                if (instance is IEntity)
                    (instance as IEntity).SetDefaultValues();

                instance = pointer.Mapping.GetWorkingInstance(instance, pointer.NavigationPath, false);
            }

            // Each relation is cast to ValueItem to read its context type. Validate repeats this
            // same filter, and the two must stay in step.
            var items = pointer.NavigationClass.Relations.Where(i => ((ValueItem)i).ContextType == "MiniViewContent" || ((ValueItem)i).ContextType == "MiniViewListFlagsContent");

            foreach (Relation relation in items)
            {
                // The branch order decides which shape a relation takes when it matches more than
                // one check; relations that match none produce no item.
                if (relation is PrimaryRelatedCollection)
                {
                    PrimaryRelatedCollection primaryrelated = relation as PrimaryRelatedCollection;

                    var item = new FormMiniViewPrimaryListDataItem();
                    item.Name = ((Mapping)relation).Name;
                    item.Label = ((Mapping)relation).Label;

                    item.Items = new ArrayList();
                    var main = primaryrelated.GetValues(instance);
                    if (main != null)
                    {
                        foreach (var c in main)
                            item.Items.Add(c);
                    }

                    minidata.Items.Add(item);

                    if (minidata.DefaultItem == null)
                        minidata.DefaultItem = ((Mapping)relation).Name;
                }
                else if (relation is RelatedCollection)
                {
                    RelatedCollection related = relation as RelatedCollection;

                    var item = new FormMiniViewListDataItem();
                    item.Items = new List<FormMiniViewListDataItemItem>();
                    item.Name = ((Mapping)relation).Name;
                    item.Label = ((Mapping)relation).Label;

                    // Every stored entity of the related type is listed, and ContainsValue marks
                    // those already linked to the instance. For example, with three stored
                    // entities of which one is linked, the item gets three entries, one of them
                    // Enabled.
                    var list = EntityStore.Query(((Mapping)relation).ContentType); 

                    foreach (IEntity value in list)
                    {
                        var listitem = new FormMiniViewListDataItemItem();

                        listitem.Name = value.ToString();
                        listitem.ID = value.ID;
                        listitem.Enabled = related.ContainsValue(instance, value);

                        item.Items.Add(listitem);
                    }

                    minidata.Items.Add(item);

                    if (minidata.DefaultItem == null)
                        minidata.DefaultItem = ((Mapping)relation).Name;
                }
                else if (relation is IRelatedMapping)
                {
                    var item = new FormMiniViewDataItem();

                    item.Name = ((Mapping)relation).Name;
                    item.Label = ((Mapping)relation).Label;

                    // Without an instance the item is sent with Data left unset.
                    if (instance != null)
                    {
                        var valuepointer = pointer.GetPointer(((Mapping)relation).Name);
                        var value = pointer.NavigationClass.GetValue(instance, ((Mapping)relation).Name);

                        item.Data = FormWidgetData.GetValues(valuepointer, value);
                    }

                    minidata.Items.Add(item);

                    if (minidata.DefaultItem == null)
                        minidata.DefaultItem = ((Mapping)relation).Name;
                }
            }

            // A single item lends its own label to the mini-view; zero items, or two or more, fall
            // back to the fixed "Instellingen" label.
            if (minidata.Items.Count == 1)
                minidata.Label = minidata.Items[0].Label;
            else 
                minidata.Label = "Instellingen";

            return minidata;
        }

        public override bool Validate(global::CALRIBEX.ASF.ContentPointer pointer)
        {
            var items = pointer.NavigationClass.Relations.Where(i => ((ValueItem)i).ContextType == "MiniViewContent" || ((ValueItem)i).ContextType == "MiniViewListFlagsContent");

            // No matching relations means there is nothing to show.
            if (items.Count() == 0)
                return false;

            //Only show miniview when any property is authorized
            foreach (Relation relation in items)
            {
                // Authorization is tested on each relation's own pointer, so one authorized
                // property is enough to show the whole mini-view.
                var valuepointer = pointer.GetPointer(((Mapping)relation).Name);
                if (valuepointer.IsAnyAuthorized())
                    return true;
            }

            return false;
        }
    }

}
