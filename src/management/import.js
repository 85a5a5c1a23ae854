// Client functions of the import pages: the grid of unmatched rows is shown only after an import.
function PageLoad() {
    HideShowGrid('0');
}
function HideShowGrid(show) {
    document.getElementById('divMissing').style.display = show == '1' ? 'block' : 'none';
}
