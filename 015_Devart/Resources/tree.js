// The script the tree page adds after its data: Expand and Collapse open or close every node of the tree, and the
// search box marks the nodes whose names hold its text as it is typed.
$(document).ready(function () {
	$('#btn-expand-nodes').on('click', function (e) {
		e.preventDefault();
		$('#tree').treeview('expandAll');
	});
	$('#btn-collapse-nodes').on('click', function (e) {
		e.preventDefault();
		$('#tree').treeview('collapseAll');
	});
	$('#input-search').on('input', function () {
		$('#tree').treeview('search', [$('#input-search').val()]);
	});
});
