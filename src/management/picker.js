// The pickers: typing in a box lists the matching options (Options.ashx) under it; picking one
// shows its text in the box and puts its id in the box's "_hidden" partner.
function ajax_showOptions(box, kind, e) {
    var list = box.pickerList;
    if (!list) {
        list = box.pickerList = document.createElement('div');
        list.style.cssText = 'position:absolute;background:#fff;border:1px solid #888;z-index:10';
        box.parentNode.insertBefore(list, box.nextSibling);
    }
    var request = new XMLHttpRequest();
    request.open('GET', 'Options.ashx?kind=' + kind + '&q=' + encodeURIComponent(box.value));
    request.onload = function () {
        var options = JSON.parse(request.responseText);
        list.innerHTML = '';
        for (var i = 0; i < options.length; i++) {
            var item = document.createElement('div');
            item.textContent = options[i][1];
            item.style.cursor = 'pointer';
            item.onclick = (function (option) {
                return function () {
                    box.value = option[1];
                    document.getElementById(box.id + '_hidden').value = option[0];
                    list.innerHTML = '';
                    if (box.onpicked) box.onpicked(option);
                };
            })(options[i]);
            list.appendChild(item);
        }
    };
    request.send();
}
function CallAjax(box, kind, e) {
    ajax_showOptions(box, kind, e);
}
