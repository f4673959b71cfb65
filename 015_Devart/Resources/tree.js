// The script the tree page adds after its data, in its plainest form: the tree works without it.
