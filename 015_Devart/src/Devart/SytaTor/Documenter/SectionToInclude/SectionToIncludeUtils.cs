/*
 * Builds the "sections to include" tree that lists the groups and properties of documented
 * objects, and applies saved included states back onto the data model. CreateSectionsToInclude
 * walks the model and fills one Section per object collection. CreateSectionsToIncludeProperty or
 * CreateServerSectionsToIncludeProperty then merges those sections into a single property: names
 * found in every section are moved into shared holders, and what is left stays under
 * per-collection holders. The Apply methods match UID keys from an IIncludedSection against the
 * model and set Included flags, spreading them to parents or children. Merging removes items from
 * the Section lists it is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Devart.SytaTor.Documenter.SectionToInclude
{
	/// <summary>
	/// Utilities for sections to include.
	/// </summary>
	public class SectionToIncludeUtils
	{
		/// <summary>
		/// Creates sections to include. The method just creates sections for documented <paramref name="model"/>
		/// it doesn't work with document structure.
		/// </summary>
		/// <param name="sections">Where the created sections will be stored.</param>
		/// <param name="model">Documented data model.</param>
		public static void CreateSectionsToInclude(Dictionary<IDocModelCollection, Section> sections, IDocModel model)
		{
			// Nested models are searched recursively and never become sections themselves. Only
			// members whose value enumerates IDocModel items produce a section, and that section
			// is keyed by the model that owns the member.
			foreach (var prop in model.Members)
			{
				var m = prop.Value as IDocModel;
				if (m != null)
				{ // recursively add sub sections
					CreateSectionsToInclude(sections, m);
					continue;
				}

				var innerObjectsContainer = prop.Value as IEnumerable<IDocModel>;
				if (innerObjectsContainer == null)
					continue;

				// add a single section with prop.Value as its collection
				var collection = (IDocModelCollection)model;

				var section = new Section(collection);
				// Items that are collections themselves are skipped, so a section only gathers the
				// groups and properties of plain objects.
				foreach (var member in innerObjectsContainer)
				{ // we won't create subsections for collections
					if (!(member is IDocModelCollection))
						AddMemberToSectionToInclude(section, collection, member);
				}

				// A section is stored only if at least one visible group or property was
				// collected.
				if (section.Groups.Count > 0 || section.Properties.Count > 0)
					sections.Add(collection, section);
			}
		}

		/// <summary>
		/// Creates a generic property that include all the sections.
		/// </summary>
		/// <param name="sections">Sections to include.</param>
		/// <returns>Returns section to include property.</returns>
		public static Property CreateSectionsToIncludeProperty(Dictionary<IDocModelCollection, Section> sections)
		{
			List<IProperty> groups = null, properties;

            // With one section its lists are used as they are. With several, only names present in
            // every section are hoisted into shared holders. For example, with A having [Name,
            // Owner] and B having [Name, Size], the counts are Name=2, Owner=1 and Size=1, so only
            // Name is hoisted. A is left with [Owner] and B with [Size]. With zero sections the
            // count maps stay empty and both lists come back empty.
            if (sections.Count == 1)
            {
                var section = sections.First().Key;
                properties = sections[section].Properties;
                groups = sections[section].Groups;
            }
            else
            {
                var groupsCount = new Dictionary<string, int>();
                var propertiesCount = new Dictionary<string, int>();
                UpdateCountMaps(sections, groupsCount, propertiesCount);
                groups = FillPropertiesWithRepeatedOnly(sections, groupsCount, false);
                properties = FillPropertiesWithRepeatedOnly(sections, propertiesCount, true);
            }

            var sectionsToInclude = new List<IProperty>(sections.Count);

			// Copies are made because the holders below append per-collection holders to these
			// lists and PutPropertyToTop removes from them. In the single-section case this keeps
			// the section's own lists unchanged.
			var propertiesClone = new List<IProperty>(properties);
			var groupsClone = new List<IProperty>(groups);

			var propsHolder = CreateHolderForSectionsToInclude(sections, propertiesClone, true, "Properties", DocumenterSR.Properties);
			// A holder's Value is the list it was built with, so it is added only when that list
			// has entries.
			if (((List<IProperty>)propsHolder.Value).Count > 0)
				sectionsToInclude.Add(propsHolder);

			var groupsHolder = CreateHolderForSectionsToInclude(sections, groupsClone, false, "Groups", DocumenterSR.Groups);
			if (((List<IProperty>)groupsHolder.Value).Count > 0)
				sectionsToInclude.Add(groupsHolder);

			// SqlScript goes to index 0 first and Description is inserted at 0 afterwards, so
			// Description ends up first. Both are removed from groupsClone, which is the list the
			// groups holder shows.
			PutPropertyToTop("SqlScript", sectionsToInclude, groupsClone);
			PutPropertyToTop("Description", sectionsToInclude, groupsClone);

			return new Property("SectionsToInclude", sectionsToInclude, PresentationType.SectionsToInclude, visible: true, displayName: DocumenterSR.SectionsToInclude);
		}

		/// <summary>
		/// Creates a generic property that just include all the sections of servers.
		/// </summary>
		/// <param name="sections">Sections to include.</param>
		/// <returns>Returns server sections recursive include.</returns>
		public static Property CreateServerSectionsToIncludeProperty(Dictionary<IDocModelCollection, Section> sections)
		{
		    List<IProperty> groups = null;
            // Same merge as the general overload, but only groups are kept.
            if (sections.Count == 1)
            {
                var section = sections.First().Key;
                groups = sections[section].Groups;
            }
            else
            {
                var groupsCount = new Dictionary<string, int>();
                var propertiesCount = new Dictionary<string, int>();
                UpdateCountMaps(sections, groupsCount, propertiesCount);
                groups = FillPropertiesWithRepeatedOnly(sections, groupsCount, false);
            }

		    var serverSectionsToInclude = new List<IProperty>(sections.Count);
			var groupsClone = new List<IProperty>(groups);
			
			var serverHolder = CreateHolderForSectionsToInclude(sections, groupsClone, false, "Servers", DocumenterSR.Servers);
			// Unlike the general overload, the Servers holder is added even when it is empty.
			serverSectionsToInclude.Add(serverHolder);
			return new Property("SectionsToInclude", serverSectionsToInclude, PresentationType.SectionsToInclude, visible: true, displayName: DocumenterSR.SectionsToInclude);
		}

		/// <summary>
		/// Subscribes the handler on PropertyChanged event for all properties.
		/// </summary>
		/// <param name="sectionsToInclude">Sections to include.</param>
		/// <param name="handler">Handler.</param>
		public static void SubscribeToPropertyChanged(IProperty sectionsToInclude, PropertyChangedEventHandler handler)
		{
			// Only a property whose Value enumerates IProperty items has children to subscribe;
			// any other value is ignored.
			var container = sectionsToInclude.Value as IEnumerable<IProperty>;
			if (container != null)
				SubscribeToPropertyChanged(container, handler);
		}

		/// <summary>
		/// Applies included state for properties from data model.
		/// </summary>
		/// <param name="root">The document root.</param>
		/// <param name="database">Database model for that root.</param>
		/// <param name="includedSection">States loaded from settings file applied to properties.</param>
		public static void ApplyPropertiesIncluded(IDocModel root, IDocModel database, IIncludedSection includedSection)
		{
			// Only keys under the UID of the database's owner are handled. List-item keys are
			// skipped here and handled by ApplyObjectsIncluded.
			var databaseUid = UidHelper.CreateUid(database.Owner);
			foreach (var includedSectionMember in includedSection)
			{
				if (!includedSectionMember.Key.StartsWith(databaseUid))
					continue;

				var uidParts = UidHelper.ParseUid(includedSectionMember.Key);
				if (SectionToIncludeUtils.IsListItem(uidParts))
					continue;

				var docModel = root;    // start this search with root
				// The walk starts at part 1 when root has no Owner, otherwise at part 2, so
				// leading UID parts are not matched against root's children.
				for (var uidPartIndex = docModel.Owner == null ? 1 : 2; uidPartIndex < uidParts.Count; uidPartIndex++)
				{
					var uidPart = uidParts[uidPartIndex];
					// A "Properties" part ends the walk. It sets the flag on the current model, or
					// on each model in it if it is a collection.
					if (uidPart.Item1 == "Properties")
					{
						var collection = docModel as DocModelCollection;
						if (collection == null)
							SetIncludedToProperty(includedSectionMember.Value, uidPart.Item2, docModel);
						else
						{
							foreach (var m in collection)
								SetIncludedToProperty(includedSectionMember.Value, uidPart.Item2, m);
						}
						break;
					}

                    var collectionDocs = docModel as DocModelCollection;
                    if (collectionDocs != null)
                    {
                        var findName = uidPart.Item2;
                        // An empty name paired with the database's own object type stands for the
                        // database, so its real name is used for the lookup.
                        if(database.ObjectType == uidPart.Item1 && string.IsNullOrEmpty(uidPart.Item2))
                            findName = database.Name;

                        var doc = collectionDocs.FirstOrDefault(o => o.Name == findName);
                        if (doc != null)
                        {
                            docModel = doc;
                            continue;
                        }
                    }

				    // Members are looked up by the part's type first and by its name second. The
				    // walk moves into a nested DocModel or into the list item with the part's
				    // name, and stops as soon as nothing matches.
				    var documentModelProperty = docModel.GetMember(uidPart.Item1);
                    if (documentModelProperty == null)
					    documentModelProperty = docModel.GetMember(uidPart.Item2);

					if (documentModelProperty == null)
						break;

					if ((docModel = documentModelProperty.Value as DocModel) == null)
					{
						var collection = documentModelProperty.Value as IList<IDocModel>;
						docModel = collection?.FirstOrDefault(o => o.Name == uidPart.Item2);
					}

					if (docModel == null)
						break;
				}
			}
		}

		/// <summary>
		/// Applies included state for objects from data model.
		/// </summary>
		/// <param name="docModel">The document model.</param>
		/// <param name="includedSection">States loaded from settings file applied to objects.</param>
		public static void ApplyObjectsIncluded(IDocModel docModel, IIncludedSection includedSection)
		{
			// Maps each UID to its model for the root, every collection GetCollections finds, and
			// every object in those collections, so most keys resolve with a single lookup.
			var uidToDocModels = new Dictionary<string, IDocModel>(10);

			var docModelUid = UidHelper.CreateUid(docModel);
			uidToDocModels.Add(docModelUid, docModel);
			var collections = new List<IDocModelCollection>();
			GetCollections(docModel, collections);
			foreach (var collection in collections)
			{
				uidToDocModels.Add(UidHelper.CreateUid(collection), collection);
				if (collection.ObjectsCount <= 0)
					continue;
				foreach (var obj in collection.Objects)
					uidToDocModels.Add(UidHelper.CreateUid(obj), obj);
			}

			var membersToRemove = new List<string>();
			foreach (var includedSectionMember in includedSection)
			{
				if (!includedSectionMember.Key.StartsWith(docModelUid))
					continue;

				IDocModel member;
				// An exact UID match sets the flag on that model and spreads it through
				// SetIncludedToDocModel.
				if (!uidToDocModels.TryGetValue(includedSectionMember.Key, out member))
				{
					// If member was not found in the dictionary, than it could be list item
					// or property
					var uidParts = UidHelper.ParseUid(includedSectionMember.Key);

					if (IsListItem(uidParts))
					{
						// we need to set the included trough members
						var currentItem = docModel;
						// Parts that name the current item are skipped. Otherwise the walk goes
						// into the enumerable child with that name, or into the member with that
						// name. A missing member stops the walk without removing the key.
						for (var index = 1; index < uidParts.Count; index++)
						{
							var uidPart = uidParts[index];

							if (currentItem.ObjectType == uidPart.Item1 && currentItem.Name == uidPart.Item2)
							    continue;

						    var containerDoc = currentItem as IEnumerable<IDocModel>;
							if (containerDoc != null)
							    currentItem = containerDoc.FirstOrDefault(m => m.Name == uidPart.Item2);
							else
							{
							    if (!currentItem.HasMember(uidPart.Item2))
							        break;
							    currentItem = currentItem.GetMemberValue<IDocModel>(uidPart.Item2);
							}

							// A list item that can no longer be found gets its key queued for
							// removal from the saved settings.
							if (currentItem == null)
							{
								membersToRemove.Add(includedSectionMember.Key);
								break;
							}

						    // Flags are combined with OR, so a saved false never clears an item
						    // already included.
						    var inc = currentItem as IIncludable;
							if (inc != null)
							    inc.Included = inc.Included || includedSectionMember.Value;
						}
					}
					else
					{
						// The last part names a property. The parent UID is the key cut just
						// before the one character that precedes the last occurrence of that
						// part's type.
						var uidPart = uidParts[uidParts.Count - 1];

						var index = includedSectionMember.Key.LastIndexOf(uidPart.Item1);
						var parentUid = includedSectionMember.Key.Substring(0, index - 1);

						if (uidToDocModels.TryGetValue(parentUid, out member))
							SetIncludedToSectionsChild(member, uidPart.Item1, uidPart.Item2, includedSectionMember.Value);
					}
				}
				else
					SetIncludedToDocModel(member, includedSectionMember.Value);
			}

			// Removal happens after the loop, so the section is not modified while it is being
			// enumerated.
			foreach (var key in membersToRemove)
				includedSection.Remove(key);
		}

		/// <summary>
		/// Applies states 'included' for objects from data model.
		/// </summary>
		/// <param name="serverDocModel">The server document model.</param>
		/// <param name="includedSection">States loaded from settings file applied to properties.</param>
		public static void ApplyDatabaseObjectsIncluded(IDocModel serverDocModel, IIncludedSection includedSection)
		{
			// Every key is compared with every database UID, and any database whose UID is a
			// prefix of the key is flagged. An included database also marks the server as
			// included. Nothing here ever sets the server to false.
			var databases = (IEnumerable<IDocModel>)serverDocModel.GetMember("Databases").Value;
			var uidToDocModels = new Dictionary<string, IDocModel>(10);
			foreach (var database in databases)
				uidToDocModels.Add(UidHelper.CreateUid(database), database);
			
			foreach (var includedSectionMember in includedSection)
			{
				foreach (var uidToDb in uidToDocModels)
				{
					if (!includedSectionMember.Key.StartsWith(uidToDb.Key))
						continue;
					var database = uidToDb.Value as IIncludable;
					if (database == null)
						continue;

					database.Included = database.Included || includedSectionMember.Value;
                    if (database.Included)
					    ((IIncludable)serverDocModel).Included = database.Included;
				}
			}
		}

		/// <summary>
		/// The search goes into a collection only when its first object is null. Collections that
		/// hold objects are not searched further, because ApplyObjectsIncluded adds their objects
		/// itself.
		/// </summary>
		private static void GetCollections(IDocModel obj, List<IDocModelCollection> collections)
		{
			foreach (var prop in obj.Members)
			{
				var collection = prop.Value as IDocModelCollection;
				if (collection == null)
					continue;
				collections.Add(collection);
				if (collection.Objects.FirstOrDefault() == null)
					GetCollections(collection, collections);
			}
		}

		/// <summary>
		/// "Properties" as a name sets the flag on the model's whole Properties object. Any other
		/// name is looked up as a property and then as a member. If that value is not itself
		/// IIncludable, the flag goes on its Value.
		/// </summary>
		private static void SetIncludedToProperty(bool included, string propName, IDocModel docModel)
		{
			if (propName == "Properties")
				((IIncludable)docModel.Properties).Included = included;
			else
			{
				var prop = docModel.GetProperty(propName);
				if (prop == null)
				    prop = docModel.GetMember(propName);
				var inc = prop as IIncludable;
				if (inc != null)
				    inc.Included = included;
				else if (prop != null)
					((IIncludable)prop.Value).Included = included;
			}
		}

		/// <summary>
		/// For example, parts ending in (List, x),(T, y) or in (T, y),(List, x) count as list
		/// items. Anything ending in a "Properties" part does not.
		/// </summary>
		private static bool IsListItem(List<Tuple<string, string>> uidParts)
		{
			// uidParts.Count < 2 means that no List and no item provided
			if (uidParts.Count < 2)
				return false;

			// uidParts.Last().Item1 == "Properties" means we are processing properties now, they always folow hierarchical order
			if (uidParts[uidParts.Count - 1].Item1 == "Properties")
				return false;

			var isListItem1 = uidParts[uidParts.Count - 2].Item1 == "List";
			var isListItem2 = uidParts[uidParts.Count - 1].Item1 == "List";

			return isListItem1 || isListItem2;
		}

		private static void SetIncludedToSectionsChild(IDocModel model, string propertyType, string propertyName, bool included)
		{
			// The model itself is tried first. If that fails, each model it enumerates is tried; a
			// model that enumerates nothing is tried again on its own.
			if (TrySetIncludedToProperty(model, propertyType, propertyName, included))
				return;

			var container = model as IEnumerable<IDocModel>;
			if (container == null)
				container = new[] { model };

			foreach (var m in container)
				TrySetIncludedToProperty(m, propertyType, propertyName, included);
		}

		/// <summary>
		/// Returns true only when a flag was set. For the "Properties" type the name is looked up
		/// as a property, then as a member. For any other type, the member named by that type must
		/// hold an IList of IProperty containing the name.
		/// </summary>
		private static bool TrySetIncludedToProperty(IDocModel model, string propertyType, string propertyName, bool included)
		{
			if (propertyType == "Properties")
			{
				var property = model.GetProperty(propertyName);
			    if (property == null)
			        property = model.GetMember(propertyName);

				if (property != null)
				{
					((IIncludable)property).Included = included;
					return true;
				}
			}
			else
			{
				var properties = model.GetMember(propertyType).Value as IList<IProperty>;
				if (properties != null)
				{
					var member = properties.FirstOrDefault(p => p.Name == propertyName);
					if (member != null)
					{
						((IIncludable)member).Included = included;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Setting the flag to true also sets it on every ancestor that has an Owner of its own, so
		/// the topmost model is left unchanged. Setting false never touches ancestors.
		/// </summary>
		private static void SetIncludedToDocModel(IDocModel model, bool included)
		{
			((IIncludable)model).Included = included;

			// set included to all parents is included
			if (included)
			{
				for (var parent = model.Owner; parent != null; parent = parent.Owner)
				{
				    var includable = parent as IIncludable;
				    if (includable != null && parent.Owner != null)
				        includable.Included = included;
				}
			}

			// set send to all children
			foreach (var childProp in model.Members)
			{
				// A nested DocModel is updated recursively. Items in an enumerable of DocModel are
				// set one level deep only, skipping collections. Items of a plain IList are
				// recursed only for the "Servers" member or for members whose presentation is not
				// List.
				var innerModel = childProp.Value as DocModel;
				if (innerModel != null)
				    SetIncludedToDocModel(innerModel, included);
				else
				{
					var innerModels = childProp.Value as IEnumerable<DocModel>;
					if (innerModels != null)
					{
						foreach (var model1 in innerModels)
						{
							if (!(model1 is DocModelCollection))
							    model1.Included = included;
						}
					}
					else
					{
						var collection = childProp.Value as IList;
						if (collection != null && (childProp.Name == "Servers" || childProp.PresentationType != PresentationType.List))
						{
							foreach (var item in collection)
							{
								var m = item as DocModel;
								if (m != null && !(item is DocModelCollection)) //Skip collection, that will be processed separatly
									SetIncludedToDocModel(m, included);
							}
						}
					}
				}
			}
		}		

		private static void SubscribeToPropertyChanged(IEnumerable<IProperty> sectionsToInclude, PropertyChangedEventHandler handler)
		{
			// Subscribes at every depth, so holders nested inside holders also report changes.
			foreach (var prop in sectionsToInclude)
			{
				var notifier = prop as INotifyPropertyChanged;
				if (notifier != null)
				    notifier.PropertyChanged += handler;
				var enumerable = prop.Value as IEnumerable<IProperty>;
				if (enumerable != null)
				    SubscribeToPropertyChanged(enumerable, handler);
			}
		}

		/// <summary>
		/// Moves the first group with this name to the front of the top-level list. If no group has
		/// the name, nothing changes.
		/// </summary>
		private static void PutPropertyToTop(string propertyName, List<IProperty> sectionsToInclude, List<IProperty> groups)
		{
			var indexOf = groups.FindIndex(p => p.Name == propertyName);
			if (indexOf >= 0)
			{
				var scriptProp = groups[indexOf];
				groups.RemoveAt(indexOf);
				sectionsToInclude.Insert(0, scriptProp);
			}
		}

		private static PropertyHolder CreateHolderForSectionsToInclude(Dictionary<IDocModelCollection, Section> objSections, List<IProperty> properties, 
            bool isProperty, string name, string displayName)
		{
			// The properties holder is includable; the groups and servers holders are plain
			// holders.
			var holder = isProperty ? (PropertyHolder)new IncludablePropertyHolder() : new PropertyHolder();
			holder.Name = name;
			holder.DisplayName = displayName;
			holder.Value = properties;

			// Every collection is recorded as a source. When there is more than one section, each
			// section's remaining items are added after the hoisted ones under a holder named
			// after its collection. With a single section the items sit directly in the holder.
			foreach (var objSectionPair in objSections)
			{
				holder.AddSource(objSectionPair.Key);

				var propsOrGroups = isProperty ? objSectionPair.Value.Properties : objSectionPair.Value.Groups;
				if (propsOrGroups.Count <= 0 || objSections.Count <= 1)
					continue;

				var propsHolder1 = new PropertyHolder
				{
					Name = objSectionPair.Key.Name,
					DisplayName = objSectionPair.Key.DisplayName,
					Value = propsOrGroups
				};
				properties.Add(propsHolder1);
			}

			return holder;
		}

        /// <summary>
        /// A count equal to the number of sections means the name appears once in every section,
        /// since AddMemberToSectionToInclude never adds a name twice. Every match is removed from
        /// its section's list, and the display name kept is the one from the last section visited.
        /// </summary>
        private static List<IProperty> FillPropertiesWithRepeatedOnly(Dictionary<IDocModelCollection, Section> objSections, Dictionary<string, int> propertyOrGroupCounts, bool isProperty)
		{
			var props = new List<IProperty>(10);

			foreach (var propertyWithCount in propertyOrGroupCounts)
			{
				if (propertyWithCount.Value != objSections.Count)
					continue;

				var repeatedHolder = new IncludablePropertyHolder { Name = propertyWithCount.Key };
				foreach (var objSectionPair in objSections)
				{
					var groups = isProperty ? objSectionPair.Value.Properties : objSectionPair.Value.Groups;

					var index = groups.FindIndex(p => p.Name == propertyWithCount.Key);
					repeatedHolder.AddSource(objSectionPair.Key);
					repeatedHolder.DisplayName = groups[index].DisplayName;
					groups.RemoveAt(index);
				}
				props.Add(repeatedHolder);
			}
			return props;
		}

		/// <summary>
		/// TryGetValue leaves count at 0 for an unseen name, so the first occurrence is stored as
		/// 1.
		/// </summary>
		private static void UpdateCountMaps(Dictionary<IDocModelCollection, Section> objSections, 
            Dictionary<string, int> groupsCount, Dictionary<string, int> propertiesCount)
		{
			foreach (var pair in objSections)
			{
				foreach (var group in pair.Value.Groups)
				{
					int count;
					groupsCount.TryGetValue(group.Name, out count);
					count++;
					groupsCount[group.Name] = count;
				}

				foreach (var property in pair.Value.Properties)
				{
					int count;
					propertiesCount.TryGetValue(property.Name, out count);
					count++;
					propertiesCount[property.Name] = count;
				}
			}
		}

		/// <summary>
		/// Merges the visible members and properties of one object into the section, skipping names
		/// already present (ordinal compare). The counter i follows the object's own order,
		/// including hidden items, and new names are inserted at that index. For example, Groups
		/// [A,B] plus an object with [A,C,B] puts C at index 1, giving [A,C,B].
		/// </summary>
		private static void AddMemberToSectionToInclude(Section section, IDocModelCollection parent, object m)
		{
			var i = 0;
			foreach (var member in ((IDocModel)m).Members)
			{
				if (member.Visible && !section.Groups.Exists(s => string.Equals(s.Name, member.Name, System.StringComparison.Ordinal)))
				{
					var holder = new IncludablePropertyHolder
					{
						Name = member.Name,
						DisplayName = member.DisplayName
					};

					// Each new holder records only the parent collection as its source.
					holder.AddSource(parent);
					if (i < section.Groups.Count)
						section.Groups.Insert(i, holder);
					else
						section.Groups.Add(holder);
				}
				i++;
			}
			i = 0;
			// The position counter is reset so properties are placed by their own order,
			// independent of the members above.
			foreach (var property in ((IDocModel)m).Properties)
			{
				if (property.Visible && !section.Properties.Exists(s => string.Equals(s.Name, property.Name, System.StringComparison.Ordinal)))
				{
					var holder = new IncludablePropertyHolder
					{
						Name = property.Name,
						DisplayName = property.DisplayName
					};

					holder.AddSource(parent);
					if (i < section.Properties.Count)
						section.Properties.Insert(i, holder);
					else
						section.Properties.Add(holder);
				}
				i++;
			}
		}
	}
}
