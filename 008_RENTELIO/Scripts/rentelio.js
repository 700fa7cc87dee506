// The site's own page script.
