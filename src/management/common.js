// Client functions that every page registers or calls.
function SignOff() {
    window.top.location.href = '../Default.aspx?signoff=1';
}
function height() {
    if (window.frameElement) window.frameElement.style.height = document.body.scrollHeight + 'px';
}
