// Replacement for the restaurant's rewards server: listens on 127.0.0.1 at the port given as the argument and
// answers GET /display.php with the visits in visits.txt (one a line), each field followed by ';'.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;

var app = WebApplication.Create ();
app.MapGet ("/display.php", () => string.Concat (File.ReadLines (Path.Combine (AppContext.BaseDirectory, "visits.txt")).Where (line => line != "").Select (line => line + ";")));
app.Run ("http://127.0.0.1:" + args [0]);
