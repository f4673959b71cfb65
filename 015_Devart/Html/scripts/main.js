// The documentation pages' own script, in its plainest form: the pages work without it.
