// The site's own page script for the knockout screens: the "valueText" binding (a drop-down's chosen text kept in
// an observable beside its value), and the page model bound from the JSON the page holds and posted back as JSON
// to its PostUrl, following the AjaxActionResult that the controller answers ("Redirect" with Url, "View" with ModelError);
// and the editor of a new child row (made from the server's "new child" JSON) that adds it to the model's child rows.
ko.bindingHandlers.valueText = {
    init: function (element, valueAccessor) {
        var update = function () {
            var option = element.options[element.selectedIndex];
            valueAccessor()(option && option.value !== "" ? option.text : null);
        };
        ko.utils.registerEventHandler(element, "change", update);
        update();
    }
};

var rentelio = {
    // Makes the page's model observable and binds it to the page; returns it.
    bind: function (data, element) {
        var model = ko.mapping.fromJS(data);
        if (element) ko.applyBindings(model, element); else ko.applyBindings(model);
        return model;
    },

    // Binds element (a child editor, e.g. KOBeginFormChildEditor's form) to a new row made from the server's "new child"
    // JSON, as "row", and to "add", which pushes that row into the observable array of child rows and starts a new one.
    // The rows are removed with array.destroy(row) (knockout's _destroy flag, read by the view models).
    childEditor: function (array, child, element) {
        var editor = { row: ko.observable(ko.mapping.fromJS(child)) };
        editor.add = function () {
            array.push(editor.row());
            editor.row(ko.mapping.fromJS(child));
        };
        ko.applyBindings(editor, typeof element === "string" ? document.getElementById(element) : element);
        return editor;
    },

    // Posts the model as JSON to its PostUrl; a "View" answer shows its errors in errorsElement (default #errors).
    post: function (model, errorsElement) {
        $.ajax({
            url: ko.unwrap(model.PostUrl),
            type: "POST",
            contentType: "application/json; charset=utf-8",
            data: ko.mapping.toJSON(model),
            dataType: "json",
            success: function (result) {
                if (result.Type === "Redirect") {
                    window.location.href = result.Url;
                } else {
                    var errors = $(errorsElement || "#errors").empty();
                    $.each((result.ModelError || "").split("\r\n"), function (i, line) { $("<div>").text(line).appendTo(errors); });
                }
            },
            error: function (xhr) {
                $(errorsElement || "#errors").text(xhr.status + " " + xhr.statusText);
            }
        });
        return false;
    }
};
