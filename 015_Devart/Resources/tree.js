// The script the tree page adds after its data: Expand and Collapse open or close every node of the tree, the
// search box marks the nodes whose names hold its text as it is typed, and a node's link opens its page in the
// frame the node names (its target; the bootstrap-treeview plugin writes the href only).
$(document).ready(function () {
	$('#btn-expand-nodes').on('click', function (e) {
		e.preventDefault();
		$('#tree').treeview('expandAll');
	});
	$('#btn-collapse-nodes').on('click', function (e) {
		e.preventDefault();
		$('#tree').treeview('collapseAll');
	});
	$('#tree').on('click', 'a', function () {
		var node = $('#tree').treeview('getNode', $(this).closest('li').attr('data-nodeid'));
		if (node && node.target)
			this.target = node.target;
	});
	$('#input-search').on('input', function () {
		$('#tree').treeview('search', [$('#input-search').val()]);
	});
});
