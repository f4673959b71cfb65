// Stand-in for the bootstrap-treeview plugin (not shipped with the program): $(selector).treeview(options) draws
// options.data as nested lists in each node found. A node's text links to its href in its target frame (enableLinks);
// a node with children has a +/- toggle and is open down to options.levels levels; the link clicked last is bold
// (highlightSelected).
(function ($) {
	$.fn.treeview = function (options) {
		var selected = null;

		function build(nodes, level) {
			var list = document.createElement('ul');
			nodes.forEach(function (node) {
				var item = document.createElement('li');
				var children = node.nodes && node.nodes.length ? build(node.nodes, level + 1) : null;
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
				if (children) {
					var open = level < options.levels;
					var show = function () {
						children.style.display = open ? '' : 'none';
						toggle.textContent = open ? '\u2212' : '+';
					};
					toggle.addEventListener('click', function () {
						open = !open;
						show();
					});
					show();
					item.appendChild(children);
				}
				list.appendChild(item);
			});
			return list;
		}

		this.nodes.forEach(function (element) {
			element.appendChild(build(options.data || [], 1));
		});
		return this;
	};
})(jQuery);
