// The documentation pages' own script: a panel's heading folds its body away and back (its two icons tell which),
// Collapse All and Expand All fold every panel, and a Copy button copies the text its data-clipboard-target names.
document.addEventListener('DOMContentLoaded', function () {
	var panels = Array.prototype.slice.call(document.querySelectorAll('.panel'));

	function fold(panel, open) {
		var body = panel.querySelector('.panel-collapse');
		if (!body)
			return;
		body.style.display = open ? '' : 'none';
		Array.prototype.forEach.call(panel.querySelectorAll('.panel-heading .expanded, .panel-heading .collapsed'), function (icon) {
			icon.style.display = icon.classList.contains('expanded') === open ? '' : 'none';
		});
	}

	panels.forEach(function (panel) {
		var heading = panel.querySelector('.panel-heading');
		if (heading)
			heading.addEventListener('click', function () {
				var body = panel.querySelector('.panel-collapse');
				fold(panel, body !== null && body.style.display === 'none');
			});
	});
	[['CollapseAll', false], ['ExpandAll', true]].forEach(function (command) {
		var link = document.getElementById(command[0]);
		if (link)
			link.addEventListener('click', function (e) {
				e.preventDefault();
				panels.forEach(function (panel) { fold(panel, command[1]); });
			});
	});
	Array.prototype.forEach.call(document.querySelectorAll('[data-clipboard-target]'), function (button) {
		button.addEventListener('click', function () {
			var panel = button.closest('.panel-body') || document;
			var source = panel.querySelector(button.getAttribute('data-clipboard-target'));
			if (source && navigator.clipboard)
				navigator.clipboard.writeText(source.innerText);
		});
	});
});
