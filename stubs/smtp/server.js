// Stand-in for the site's outside mail service: SMTP on 127.0.0.1:587 with STARTTLS (key.pem and cert.pem
// from the folder given first), any login accepted; each message is written as a file into the folder given second.
const fs = require('fs');
const { SMTPServer } = require('smtp-server');
const [keys, mail] = process.argv.slice(2);
new SMTPServer({
    key: fs.readFileSync(keys + '/key.pem'), cert: fs.readFileSync(keys + '/cert.pem'), ciphers: 'DEFAULT:@SECLEVEL=0',
    onAuth: (auth, session, done) => done(null, { user: auth.username }),
    onData: (stream, session, done) => stream.pipe(fs.createWriteStream(mail + '/' + Date.now() + '.eml')).on('finish', done),
}).listen(587, '127.0.0.1');
