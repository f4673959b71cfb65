// Stand-in for the bootstrap-treeview plugin (not shipped with the program): $(selector).treeview(options) draws
// options.data as nested lists in each node found. A node's text links to its href in its target frame (enableLinks);
// a node with children has a +/- toggle and is open down to options.levels levels; the link clicked last is bold
// (highlightSelected). $(selector).treeview('expandAll' | 'collapseAll' | 'search', [text] | 'clearSearch') open or
// close every node, or mark the nodes whose text holds the text (any case) and open the way to them.
(function ($) {
	$.fn.treeview = function (options, args) {
		if (typeof options === 'string') {
			this.nodes.forEach(function (element) {
				if (element.treeview)
					element.treeview[options].apply(null, args || []);
			});
			return this;
		}
		var selected = null, entries = [];

		function build(nodes, level, parent) {
			var list = document.createElement('ul');
			nodes.forEach(function (node) {
				var item = document.createElement('li');
				var toggle = document.createElement('span');
				toggle.style.cssText = 'display:inline-block;width:14px;cursor:pointer';
				item.appendChild(toggle);
				var label = document.createElement(options.enableLinks && node.href ? 'a' : 'span');
				label.textContent = node.text;
				if (label.tagName === 'A') {
					label.href = node.href;
					if (node.target)
						label.target = node.target;
					label.addEventListener('click', function () {
						if (options.highlightSelected) {
							if (selected)
								selected.style.fontWeight = '';
							label.style.fontWeight = 'bold';
						}
						selected = label;
					});
				}
				item.appendChild(label);
				var entry = { label: label, parent: parent, setOpen: function () { } };
				entries.push(entry);
				if (node.nodes && node.nodes.length) {
					var children = build(node.nodes, level + 1, entry);
					entry.setOpen = function (open) {
						children.style.display = open ? '' : 'none';
						toggle.textContent = open ? '\u2212' : '+';
					};
					toggle.addEventListener('click', function () {
						entry.setOpen(children.style.display === 'none');
					});
					entry.setOpen(level < options.levels);
					item.appendChild(children);
				}
				list.appendChild(item);
			});
			return list;
		}

		function clearSearch() {
			entries.forEach(function (entry) { entry.label.style.backgroundColor = ''; });
		}

		this.nodes.forEach(function (element) {
			element.appendChild(build(options.data || [], 1, null));
			element.treeview = {
				expandAll: function () { entries.forEach(function (entry) { entry.setOpen(true); }); },
				collapseAll: function () { entries.forEach(function (entry) { entry.setOpen(false); }); },
				clearSearch: clearSearch,
				search: function (text) {
					clearSearch();
					if (!text)
						return;
					entries.forEach(function (entry) {
						if (entry.label.textContent.toLowerCase().indexOf(text.toLowerCase()) < 0)
							return;
						entry.label.style.backgroundColor = '#ffeb99';
						for (var parent = entry.parent; parent; parent = parent.parent)
							parent.setOpen(true);
					});
				}
			};
		});
		return this;
	};
})(jQuery);
