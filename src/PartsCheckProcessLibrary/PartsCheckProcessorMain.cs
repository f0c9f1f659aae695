/*
 * Checks one request file against a parts stock list and writes a result file with one line per
 * request. processSingle takes the first file in the request folder, loads stock from the parts
 * file, classifies each request line, writes the results under the same name in the result folder,
 * then deletes the request and logs. readLines supplies both files as comma-split rows.
 * Tools.Config must be filled before any call.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PartsCheckProcessLibrary
{
    public class PartsCheckProcessorMain
    {
        public void processSingle()
        {
            string[] requests = Directory.GetFiles(Tools.Config.RequestFolder);
            if (requests.Length == 0)
                return;

            // Ordinal sorting makes the pick deterministic but not numeric, so "r10.txt" is
            // processed before "r2.txt".
            Array.Sort(requests, StringComparer.Ordinal);
            string name = Path.GetFileName(requests[0]);
            List<string[]> requestLines = readLines(requests[0]);

            Dictionary<string, int> stock = new Dictionary<string, int>();
            // A stock line without a second field, or with a non-integer one, throws before any
            // output is written, which leaves the request in place. A repeated part name keeps its
            // last quantity.
            foreach (string[] part in readLines(Tools.Config.PartsFile))
                stock[part[0]] = int.Parse(part[1]);

            List<string> results = new List<string>();
            foreach (string[] request in requestLines)
            {
                int quantity;
                int inStock;
                if (request.Length < 2 || !int.TryParse(request[1], out quantity))
                {
                    // The original fields are echoed back, so "D4,x" becomes "D4,x,INVALID" and
                    // "E5" becomes "E5,INVALID".
                    results.Add(string.Join(",", request) + ",INVALID");
                    continue;
                }
                // With stock A1=5 and B2=1, "A1,3" gives OK because 5 >= 3, "B2,2" gives SHORT,
                // and "C3,1" gives UNKNOWN.
                string state = !stock.TryGetValue(request[0], out inStock) ? "UNKNOWN" : inStock >= quantity ? "OK" : "SHORT";
                results.Add(request[0] + "," + quantity + "," + state);
            }

            Directory.CreateDirectory(Tools.Config.ResultFolder);
            File.WriteAllLines(Path.Combine(Tools.Config.ResultFolder, name), results);
            // The request is deleted only after its result is written, so a failure earlier in the
            // method leaves it for the next call.
            File.Delete(requests[0]);
            Tools.Debug.writeLine("Checked " + name, Tools.ErrorLevel.Major);
        }

        private static List<string[]> readLines(string path)
        {
            List<string[]> lines = new List<string[]>();
            foreach (string line in File.ReadAllLines(path))
            {
                // Lines holding only whitespace are skipped. Fields are not trimmed, so " A1"
                // would not match "A1".
                if (line.Trim().Length > 0)
                    lines.Add(line.Split(','));
            }
            return lines;
        }
    }
}
